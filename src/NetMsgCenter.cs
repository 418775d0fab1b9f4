/*
 * Owns the client socket wrapper and dispatches received messages. Init creates the ClientPeer
 * once, reads server address and port from saved game data and connects. OnFixedUpdate, when
 * called by other code, drains the peer's whole queue each call and passes each message to the
 * handler chosen by opCode. SendMsg forwards to the same peer, and Dispose disconnects and stops
 * the draining.
 */
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Each handler below is created once with this singleton and reused for every message with its
/// opCode.
/// </summary>
public class NetMsgCenter : MonoSingleton<NetMsgCenter>
{
    //客户端Socket
    private ClientPeer clientPeer;
    /// <summary>
    /// 业务层处理器
    /// </summary>
    private AccountHandler accountHandler = new AccountHandler();
    private GameHallHandler gameHallHandler = new GameHallHandler();
    private GameRoomHandler gameRoomHandler = new GameRoomHandler();
    private ChatHandler chatHandler = new ChatHandler();
    private MatchHandler matchHandler = new MatchHandler();
    private FightHandler fightHandler = new FightHandler();
    private UserRankingHandler userRankingHandler = new UserRankingHandler();
    //service层网络连接状态判定
    private bool isUpdate;
    /// <summary>
    /// 生成客户端并且开始链接服务端
    /// </summary>
    public void Init()
    {
        //生成ClientPeer对象
        if (clientPeer == null)
            clientPeer = new ClientPeer();

        // Saved settings win when present; a missing IP string or a port of 0 falls back to the
        // defaults below.
        string ip = null;
        int port = 0;
        AllMsgData allMsgData = AllGameMsgManager.Instance.Read();
        if (allMsgData != null)
        {
            ip = allMsgData.ServerIP;
            port = allMsgData.ServerPort;
        }

        // Because port 0 is treated as unset, a saved port of 0 can never be used.
        if (ip == null)
            ip = "203.0.113.10";

        if (port == 0)
            port = 6666;
        //连接
        clientPeer.Connect(ip, port);
        // Setting this flag after Connect lets OnFixedUpdate start draining the queue.
        isUpdate = true;
    }



    /// <summary>
    /// 帧刷新
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// 固定帧刷新
    /// </summary>
    public void OnFixedUpdate()
    {

        //如果已经连接
        if (isUpdate)
        {
            //本端对象如果为空
            if (clientPeer == null)
                return;
            //如果不是没有消息
            while (clientPeer.netMsgsQueue.Count > 0)
            {
                //取出消息
                NetMsg msg = clientPeer.netMsgsQueue.Dequeue();

                //处理服务端发送来的消息
                ProcessServerNetMsg(msg);

            }
        }
    }
    /// <summary>
    /// 处理服务端发来的消息
    /// </summary>
    /// <param name="netMsg"></param>
    private void ProcessServerNetMsg(NetMsg netMsg)
    {
        // Messages whose opCode has no case are dropped silently after being dequeued.
        switch (netMsg.opCode)
        {
            case OpCode.ACCOUNT:
                accountHandler.OnReceive(netMsg.subCode, netMsg.value);//取子操作码和数据
                break;
            case OpCode.GAMEHALL:
                gameHallHandler.OnReceive(netMsg.subCode, netMsg.value);//取子操作码和数据
                break;
            case OpCode.GAMEROOM:
                gameRoomHandler.OnReceive(netMsg.subCode, netMsg.value);
                break;
            case OpCode.RANKMATCH:
                matchHandler.OnReceive(netMsg.subCode, netMsg.value);//取子操作码和数据
                break;
            case OpCode.FIGHT:
                fightHandler.OnReceive(netMsg.subCode, netMsg.value);//取子操作码和数据
                break;
            case OpCode.CHAT:
                chatHandler.OnReceive(netMsg.subCode, netMsg.value);//取子操作码和数据
                break;
            //这里是开始处理排行榜发来的数据
            case OpCode.USERRANKLIST:
                userRankingHandler.OnReceive(netMsg.subCode, netMsg.value);//处理排行榜发来的数据
                break;
        }
    }
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="opcode">操作码</param>
    /// <param name="subcode">子操作码</param>
    /// <param name="value">value</param>
    public void SendMsg(int opcode, int subcode, object value = null)
    {
        // Requires Init to have run and Dispose not to have been called, because clientPeer is
        // dereferenced without a check.
        clientPeer.SendMsg(opcode, subcode, value);
    }

    public void SendMsg(NetMsg netMsg)
    {
        clientPeer.SendMsg(netMsg);
    }
    /// <summary>
    /// 释放消息通道并断开和服务器的连接
    /// </summary>
    public void Dispose()
    {
        if (clientPeer != null)
        {
            // The peer is nulled and the flag cleared together, so OnFixedUpdate stops draining. A
            // later Init creates a fresh ClientPeer.
            clientPeer.Dispose();
            clientPeer = null;
            isUpdate = false;
        }
    }


}
