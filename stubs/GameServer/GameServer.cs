// Stand-in for the game's server: players, rankings, boxes, matching, rooms and matches, all in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocol.Code;
using Protocol.Dto;
using Protocol.Dto.AccountDto;
using Protocol.Dto.RankDto;
using Protocol.Dto.RankingListDto;
using Protocol.Dto.UserDto;

public class ServerOptions
{
    public string Version = "1.0.10";
    public string QQQun = "123456789";
    public int StartGold = 5000;
    public bool Forbidden = true;
    public int WinScore = 10;
    public int WinGold = 2000;
    public float OfflineCheckSeconds = 20;
}

public class Player
{
    public int id;
    public string name;
    public int gamePH;
    public int goldOne;
    public int goldTwo;
    public int coinKey;
    public int dwScore;

    public UserDataDto ToDto()
    {
        return new UserDataDto { id = id, userName = name, userGamePH = gamePH, goldOne = goldOne, goldTwo = goldTwo, coinkey = coinKey, dwScore = dwScore };
    }
}

public class Session
{
    public Socket socket;
    public Player player;
    public Room room;

    public void Send(int opCode, int subCode, object value)
    {
        try { socket.Send(EncodeTool.EncodePacket(new NetMsg(opCode, subCode, value))); }
        catch (Exception) { }
    }
}

public class Room
{
    public Session[] sessions;
    public bool[] inGame = new bool[2];
    public int blackIndex;
    public bool over;

    public Session Other(Session s) { return sessions[0] == s ? sessions[1] : sessions[0]; }
}

public class GameServer
{
    public const int GoldUnit = 100000000;//goldTwo的一个单位

    private readonly ServerOptions options;
    private readonly object sync = new object();
    private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    private readonly List<Session> sessions = new List<Session>();
    private readonly List<Session> matchQueue = new List<Session>();
    private readonly Dictionary<int, Session> roomKeys = new Dictionary<int, Session>();
    private readonly Random random = new Random();
    private TcpListener listener;
    private Timer offlineCheck;
    private int rankStamp = 1;

    public GameServer(ServerOptions options)
    {
        this.options = options;
    }

    /// <summary>Listens on 127.0.0.1; port 0 takes a free one. Returns the port.</summary>
    public int Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(AcceptLoop) { IsBackground = true }.Start();
        int ms = (int)(options.OfflineCheckSeconds * 1000);
        offlineCheck = new Timer(_ => CheckOffline(), null, ms, ms);
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public void Stop()
    {
        offlineCheck.Dispose();
        listener.Stop();
        lock (sync)
        {
            foreach (Session s in sessions) s.socket.Close();
        }
    }

    /// <summary>The player of that account name, or null.</summary>
    public Player FindPlayer(string name)
    {
        lock (sync)
        {
            players.TryGetValue(name, out Player p);
            return p;
        }
    }

    private void AcceptLoop()
    {
        try
        {
            while (true)
            {
                Session session = new Session { socket = listener.AcceptSocket() };
                lock (sync) sessions.Add(session);
                new Thread(() => ReceiveLoop(session)) { IsBackground = true }.Start();
            }
        }
        catch (Exception) { }
    }

    private void ReceiveLoop(Session session)
    {
        List<byte> cache = new List<byte>();
        byte[] buffer = new byte[8192];
        try
        {
            int count;
            while ((count = session.socket.Receive(buffer)) > 0)
            {
                cache.AddRange(buffer.Take(count));
                NetMsg msg;
                while ((msg = EncodeTool.DecodePacket(cache)) != null)
                {
                    lock (sync) Handle(session, msg);
                }
            }
        }
        catch (Exception) { }
        lock (sync)
        {
            sessions.Remove(session);
            matchQueue.Remove(session);
        }
    }

    private void Handle(Session s, NetMsg msg)
    {
        Console.WriteLine("recv " + msg.opCode + "/" + msg.subCode + " " + msg.value + " from " + (s.player == null ? "?" : s.player.name));
        switch (msg.opCode)
        {
            case OpCode.ACCOUNT: OnAccount(s, msg.subCode, msg.value); break;
            case OpCode.CHAT: OnChat(s, msg.subCode); break;
            case OpCode.USER: OnUser(s, msg.subCode, msg.value); break;
            case OpCode.MATCHING: OnMatching(s, msg.subCode, msg.value); break;
            case OpCode.FIFTH: OnFifth(s, msg.subCode, msg.value); break;
        }
    }

    private void OnAccount(Session s, int subCode, object value)
    {
        switch (subCode)
        {
            case AccountCode.LOGIN_CREQ:
                string name = value as string;
                if (string.IsNullOrEmpty(name) || sessions.Any(o => o != s && o.player != null && o.player.name == name))
                {
                    s.Send(OpCode.ACCOUNT, AccountCode.LOGIN_SRES, 1);
                    return;
                }
                if (!players.TryGetValue(name, out Player p))
                {
                    p = new Player { id = players.Count + 1, name = name, gamePH = 100000 + players.Count + 1, goldOne = options.StartGold };
                    players.Add(name, p);
                    rankStamp++;
                }
                s.player = p;
                s.Send(OpCode.GAMEHALL, GameHallProtocol.RETRUNLOGINDATA, p.ToDto());
                s.Send(OpCode.ACCOUNT, AccountCode.LOGIN_SRES, 0);
                break;
            case AccountCode.VERSION_CREQ:
                s.Send(OpCode.ACCOUNT, AccountCode.VERSION_SRES, new AllVersionMsg { version = options.Version, qqQun = options.QQQun });
                break;
            case AccountCode.UPDATE_NAME_CREQ:
                string newName = value as string;
                if (s.player == null || string.IsNullOrEmpty(newName) || newName.Length > 6 || s.player.goldOne < 100000)
                    return;
                s.player.name = newName;
                rankStamp++;
                s.Send(OpCode.GAMEHALL, GameHallProtocol.GETUSERCENTERDATA, s.player.ToDto());
                s.Send(OpCode.ACCOUNT, AccountCode.UPDATE_NAME_SRES, null);
                break;
            case AccountCode.HEART_BEAT_CREQ:
                break;
        }
    }

    private void OnChat(Session s, int subCode)
    {
        if (subCode == ChatCode.INTO_CHAT_CREQ)
        {
            s.Send(OpCode.CHAT, ChatCode.INTO_CHAT_SRES, sessions.Count(o => o.player != null));
        }
    }

    private void OnUser(Session s, int subCode, object value)
    {
        if (s.player == null) return;
        switch (subCode)
        {
            case UserCode.INTO_GO_LD_CREQ:
                string stamp = rankStamp.ToString();
                if ((value as string) == stamp)
                {
                    s.Send(OpCode.USERRANKLIST, UserRankInfo.SENDUNNEEDRANKINGDATAID, null);
                    return;
                }
                RankUserListDic list = new RankUserListDic();
                foreach (Player p in players.Values.OrderByDescending(p => p.dwScore).ThenBy(p => p.id))
                    list.rankingUserDatas.Add(new RankUserDataDto { id = p.id, scord = p.dwScore, name = p.name });
                s.Send(OpCode.USERRANKLIST, UserRankInfo.SENDRANKINGLISTTIME, stamp);
                s.Send(OpCode.USERRANKLIST, UserRankInfo.SENDSERVERRANKINGDATAID, list);
                break;
            case UserCode.GET_BOX_CREQ:
                s.player.coinKey++;
                s.Send(OpCode.GAMEHALL, GameHallProtocol.GETUSERCENTERDATA, s.player.ToDto());
                s.Send(OpCode.GAMEHALL, GameHallProtocol.GETBOXCALLBACK, null);
                break;
            case UserCode.OPEN_BOX_CREQ:
                if (s.player.coinKey <= 0) return;
                s.player.coinKey--;
                int gold = random.Next(10, 51) * 100;
                AddGold(s.player, gold);
                s.Send(OpCode.GAMEHALL, GameHallProtocol.GETUSERCENTERDATA, s.player.ToDto());
                s.Send(OpCode.GAMEHALL, GameHallProtocol.GETBOXGOLD, gold);
                break;
        }
    }

    /// <summary>goldOne carries into goldTwo at GoldUnit and borrows from it; the total never goes below 0.</summary>
    private static void AddGold(Player p, int gold)
    {
        long total = Math.Max(0, (long)p.goldTwo * GoldUnit + p.goldOne + gold);
        p.goldTwo = (int)(total / GoldUnit);
        p.goldOne = (int)(total % GoldUnit);
    }

    private void OnMatching(Session s, int subCode, object value)
    {
        if (s.player == null) return;
        switch (subCode)
        {
            case MatchingCode.MATCHING_BEGIN_C:
                if (!matchQueue.Contains(s)) matchQueue.Add(s);
                if (matchQueue.Count >= 2)
                {
                    Session a = matchQueue[0], b = matchQueue[1];
                    matchQueue.RemoveRange(0, 2);
                    NewRoom(a, b);
                    a.Send(OpCode.RANKMATCH, RankMatchProtocol.MatchRightUser, null);
                    b.Send(OpCode.RANKMATCH, RankMatchProtocol.MatchRightUser, null);
                }
                break;
            case MatchingCode.MATCHING_STOP_C:
                matchQueue.Remove(s);
                break;
            case MatchingCode.CREATE_ROOM_C:
                int key;
                do { key = random.Next(1000, 10000); } while (roomKeys.ContainsKey(key));
                foreach (int old in roomKeys.Where(kv => kv.Value == s).Select(kv => kv.Key).ToList()) roomKeys.Remove(old);
                roomKeys.Add(key, s);
                s.Send(OpCode.RANKMATCH, RankMatchProtocol.SENDROOMKEYBACKBID, key);
                break;
            case MatchingCode.JOIN_ROOM_C:
                int.TryParse(value as string, out int join);
                if (!roomKeys.TryGetValue(join, out Session creator) || creator == s || !sessions.Contains(creator))
                {
                    s.Send(OpCode.RANKMATCH, RankMatchProtocol.ROOMKEYERRORID, "房间号不存在。");
                    return;
                }
                roomKeys.Remove(join);
                NewRoom(creator, s);
                creator.Send(OpCode.RANKMATCH, RankMatchProtocol.KFMATCHINGID, null);
                s.Send(OpCode.RANKMATCH, RankMatchProtocol.MatchRightUser, null);
                break;
        }
    }

    private void NewRoom(Session a, Session b)
    {
        Room room = new Room { sessions = new[] { a, b }, blackIndex = random.Next(2) };
        a.room = room;
        b.room = room;
    }

    private void OnFifth(Session s, int subCode, object value)
    {
        Room room = s.room;
        if (room == null) return;
        Session other = room.Other(s);
        switch (subCode)
        {
            case FifthCode.GAME_INTO_C:
                room.inGame[Array.IndexOf(room.sessions, s)] = true;
                if (room.inGame[0] && room.inGame[1])
                {
                    UserListDataDto both = new UserListDataDto();
                    both.userDataDtos.Add(room.sessions[0].player.ToDto());
                    both.userDataDtos.Add(room.sessions[1].player.ToDto());
                    foreach (Session one in room.sessions)
                    {
                        one.Send(OpCode.FIGHT, FightProtocol.FIGHTSTART_SCMD, both);
                        one.Send(OpCode.FIGHT, FightProtocol.SEVERUSERFIRSTID, one.player.id);
                        one.Send(OpCode.FIGHT, FightProtocol.WHOISBLACK_SCMD, room.sessions[room.blackIndex].player.id);
                        one.Send(OpCode.FIGHT, FightProtocol.SENDJINHUITID, options.Forbidden);
                    }
                }
                break;
            case FifthCode.CHESS_C:
                other.Send(OpCode.FIGHT, FightProtocol.CHESSMSGID, value);
                break;
            case FifthCode.WIN_C:
                //胜方棋子颜色 ChessPiecesType: 1黑 2白
                int winnerIndex = (int)value == 1 ? room.blackIndex : 1 - room.blackIndex;
                GameOver(room, room.sessions[winnerIndex]);
                break;
            case FifthCode.FIGHT_QUIT_C:
                other.Send(OpCode.FIGHT, FightProtocol.ONEPLAYERQUITONLINE, null);
                GameOver(room, other);
                break;
            case FifthCode.CHAT_C:
                other.Send(OpCode.FIGHT, FightProtocol.SENDDUISHOUCHATID, value);
                break;
            case FifthCode.HUI_QI_C:
                other.Send(OpCode.FIGHT, FightProtocol.SENDHUIQIREQUESTID, null);
                break;
            case FifthCode.HUI_QI_CBACK_C:
                other.Send(OpCode.FIGHT, FightProtocol.HUIQIRESULTID, value);
                break;
            case FifthCode.HE_QI_C:
                other.Send(OpCode.FIGHT, FightProtocol.PLAYER1REQUEST, null);
                break;
            case FifthCode.FIGHT_HE_QI_C:
                if ((int)value == 1)
                    GameOver(room, null);
                else
                    other.Send(OpCode.FIGHT, FightProtocol.PLAYER2RESPONSE_NOGAME, null);
                break;
            case FifthCode.NULL_CHESS_C:
                s.Send(OpCode.FIGHT, FightProtocol.SENDONENULLCHESSID, null);
                break;
            case FifthCode.INTO_HOME_C:
                s.room = null;
                break;
        }
    }

    /// <summary>Reported once a match: the winner gains rank score and gold, the loser loses them; null is a draw.</summary>
    private void GameOver(Room room, Session winner)
    {
        if (room.over) return;
        room.over = true;
        if (winner != null)
        {
            Player w = winner.player, l = room.Other(winner).player;
            w.dwScore += options.WinScore;
            l.dwScore = Math.Max(0, l.dwScore - options.WinScore);
            AddGold(w, options.WinGold);
            AddGold(l, -options.WinGold);
            rankStamp++;
        }
        foreach (Session one in room.sessions)
        {
            WinChessDto dto = new WinChessDto();
            if (winner != null)
            {
                dto.winUserID = one == winner ? 1 : 0;
                dto.rankScord = options.WinScore;
                dto.winGold = options.WinGold;
            }
            one.Send(OpCode.FIGHT, FightProtocol.ONEPLAYERLOSEGAMEID, dto);
            one.Send(OpCode.GAMEHALL, GameHallProtocol.GETUSERCENTERDATA, one.player.ToDto());
        }
    }

    /// <summary>Now and then each player in a match is asked to answer, so a lost client can be told.</summary>
    private void CheckOffline()
    {
        lock (sync)
        {
            foreach (Session s in sessions.Where(o => o.room != null && !o.room.over && o.room.inGame[0] && o.room.inGame[1]))
                s.Send(OpCode.FIGHT, FightProtocol.TOPREVENTPLAYOFFLINEID, null);
        }
    }
}
