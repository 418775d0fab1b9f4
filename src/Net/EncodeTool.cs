/*
 * Frames messages for the socket. EncodePacket writes opCode and subCode as 4-byte ints, appends
 * the value with BinaryFormatter when it is not null, and prefixes the body with its length;
 * DecodePacket reads the same layout back from the front of a byte cache, removing exactly one
 * packet each time it succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// 网络消息的编码 客户端和服务端共用
/// 一个包: 4字节包体长度 + 包体(opCode, subCode, value的二进制)
/// </summary>
public static class EncodeTool
{
    /// <summary>
    /// 消息转成一个带长度头的包
    /// </summary>
    public static byte[] EncodePacket(NetMsg msg)
    {
        using (MemoryStream body = new MemoryStream())
        {
            using (BinaryWriter bw = new BinaryWriter(body))
            {
                bw.Write(msg.opCode);
                bw.Write(msg.subCode);
                if (msg.value != null)
                {
                    // The value's type must be serializable, otherwise the exception reaches the
                    // caller.
                    new BinaryFormatter().Serialize(body, msg.value);
                }
                bw.Flush();
                byte[] bodyBytes = body.ToArray();
                using (MemoryStream packet = new MemoryStream())
                {
                    using (BinaryWriter pw = new BinaryWriter(packet))
                    {
                        // BinaryWriter writes the length little-endian; e.g. a message with a null
                        // value has an 8-byte body, giving 08 00 00 00 before it.
                        pw.Write(bodyBytes.Length);
                        pw.Write(bodyBytes);
                        pw.Flush();
                        return packet.ToArray();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 从缓存中取出一个完整的包并解析,不够一个包时返回null
    /// </summary>
    public static NetMsg DecodePacket(List<byte> dataCache)
    {
        if (dataCache.Count < 4)
        {
            return null;
        }
        // BitConverter reads in the device's byte order, which matches the little-endian header on
        // little-endian devices.
        int length = BitConverter.ToInt32(dataCache.GetRange(0, 4).ToArray(), 0);
        // An incomplete packet leaves the cache untouched so a later call can try again once more
        // bytes arrive.
        if (dataCache.Count - 4 < length)
        {
            return null;
        }
        byte[] body = dataCache.GetRange(4, length).ToArray();
        dataCache.RemoveRange(0, 4 + length);

        using (MemoryStream ms = new MemoryStream(body))
        {
            using (BinaryReader br = new BinaryReader(ms))
            {
                NetMsg msg = new NetMsg();
                msg.opCode = br.ReadInt32();
                msg.subCode = br.ReadInt32();
                // A body of only 8 bytes means the value was null when sent, so value is left
                // unset.
                if (ms.Position < ms.Length)
                {
                    msg.value = new BinaryFormatter().Deserialize(ms);
                }
                return msg;
            }
        }
    }
}
