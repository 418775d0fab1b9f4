/*
 * Connects to the server over TCP and splits incoming bytes into messages on a background thread.
 * Received bytes go into a cache that only that thread touches, EncodeTool.DecodePacket takes
 * every complete packet out of it, and decoded messages go into NetMsgQueue, whose lock lets the
 * main thread read while the thread writes. Sending runs on the caller's thread and works only
 * after a successful Connect; Dispose closes the socket, which ends the receive loop.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// 线程安全的消息队列 接收线程放入,主线程取出
/// </summary>
public class NetMsgQueue
{
    private Queue<NetMsg> queue = new Queue<NetMsg>();

    public int Count
    {
        // Count and Dequeue take the lock separately, and Queue.Dequeue throws when empty, so a
        // single reader should dequeue only after seeing Count above 0.
        get { lock (queue) { return queue.Count; } }
    }

    public void Enqueue(NetMsg msg)
    {
        lock (queue) { queue.Enqueue(msg); }
    }

    public NetMsg Dequeue()
    {
        lock (queue) { return queue.Dequeue(); }
    }
}

/// <summary>
/// 客户端Socket 后台线程接收,收到的消息放入队列等NetMsgCenter在主线程处理
/// </summary>
public class ClientPeer
{
    private Socket socket;
    private Thread receiveThread;
    private List<byte> dataCache = new List<byte>();
    public NetMsgQueue netMsgsQueue = new NetMsgQueue();

    /// <summary>
    /// 连接服务端 失败时提示玩家
    /// </summary>
    public void Connect(string ip, int port)
    {
        try
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(ip, port);
            Debug.Log("连接服务器成功:" + ip + ":" + port);
            receiveThread = new Thread(ReceiveLoop);
            // A background thread does not keep the process running when the app exits.
            receiveThread.IsBackground = true;
            receiveThread.Start();
        }
        catch (Exception e)
        {
            // Clearing the socket makes later SendMsg calls report not connected rather than
            // throw.
            socket = null;
            GameStartManager.DebugLog("连接服务器失败,请检查网络:" + e.Message);
        }
    }

    private void ReceiveLoop()
    {
        byte[] buffer = new byte[8192];
        try
        {
            while (true)
            {
                int count = socket.Receive(buffer);
                // Receive returns 0 once the server closes the connection, which ends the loop.
                if (count <= 0)
                {
                    break;
                }
                for (int i = 0; i < count; i++)
                {
                    dataCache.Add(buffer[i]);
                }
                NetMsg msg;
                // Loops because one read can hold several packets; a partial packet stays in the
                // cache until more bytes arrive.
                while ((msg = EncodeTool.DecodePacket(dataCache)) != null)
                {
                    netMsgsQueue.Enqueue(msg);
                }
            }
        }
        catch (Exception)
        {
        }
        // Reached after a normal close and after any exception, which the catch above discards.
        Debug.Log("与服务器断开连接");
    }

    public void SendMsg(int opCode, int subCode, object value)
    {
        SendMsg(new NetMsg(opCode, subCode, value));
    }

    public void SendMsg(NetMsg netMsg)
    {
        if (socket == null)
        {
            GameStartManager.DebugLog("未连接服务器,消息无法发送");
            return;
        }
        try
        {
            socket.Send(EncodeTool.EncodePacket(netMsg));
        }
        catch (Exception e)
        {
            GameStartManager.DebugLog("消息发送失败:" + e.Message);
        }
    }

    /// <summary>
    /// 断开连接
    /// </summary>
    public void Dispose()
    {
        if (socket != null)
        {
            try
            {
                // Shutdown can throw on a socket that is no longer connected; that is ignored so
                // Close still runs.
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
            socket = null;
        }
    }
}
