/*
 * Handles USERRANKLIST messages. A server timestamp string is saved into local game data. A full
 * ranking list replaces the locally stored entries and then opens the ranking panel. A not-needed
 * reply opens the panel on the existing local data.
 */
using Protocol.Dto;
using Protocol.Dto.RankingListDto;
using UnityEngine;

public class UserRankingHandler : BaseHandler
{
    public override void OnReceive(int subcode, object value)
    {
        switch (subcode)
        {
            //向客户端发送时间戳,判定是否需要更新排行榜
            case UserRankInfo.SENDRANKINGLISTTIME:
                ServerSendNeedUpdateTimeData_msg(value);
                break;
            case UserRankInfo.SENDSERVERRANKINGDATAID:
                ServerSendRankingUpdateGameData_msg(value);
                break;
            case UserRankInfo.SENDUNNEEDRANKINGDATAID:
                ServerSendUnNeedRankingList_msg();//不需要更新时调用
                break;
        }
    }
    /// <summary>
    /// 不需要更新排行榜。直接获取本地的数据
    /// </summary>
    private void ServerSendUnNeedRankingList_msg()
    {
        Singleton<UIManagerTools>.Instance.OpenRankListPanel();//显示排行榜列表
    }
    /// <summary>
    /// 更新游戏数据
    /// </summary>
    /// <param name="value"></param>
    private void ServerSendRankingUpdateGameData_msg(object value)
    {
        // Local data is read before the cast, so the stored list is cleared only when a non-null
        // payload actually arrives.
        RankDataDic dataDics = RankManager.Instance.Read();

        RankUserListDic dto = (RankUserListDic)value;
        if (dto != null)
        {
            UnityEngine.Debug.Log("显示了更新");
            // Clearing before the copy makes the server list replace, not extend, the local one;
            // an empty server list leaves the local ranking empty.
            dataDics.rankingUserDatas.Clear();
            foreach (var item in dto.rankingUserDatas)
            {
                RankData rankData = new RankData();
                rankData.id = item.id;
                rankData.scord = item.scord;
                rankData.name = item.name;
                dataDics.rankingUserDatas.Add(rankData);
            }
            // Written before the panel opens, so the panel reads the updated ranking.
            RankManager.Instance.Write(dataDics);
            Singleton<UIManagerTools>.Instance.OpenRankListPanel();//显示排行榜列表

        }
    }
    /// <summary>
    /// 这里接收到服务端发送的时间数据
    /// </summary>
    /// <param name="value"></param>
    private void ServerSendNeedUpdateTimeData_msg(object value)
    {
        //获取本地数据
        AllMsgData allMsgData = AllGameMsgManager.Instance.Read();
        // Only the string is saved here; no ranking data is requested or changed by this message.
        allMsgData.DataMsg = (string)value;//设置服务端
        AllGameMsgManager.Instance.Write(allMsgData);
    }




}
