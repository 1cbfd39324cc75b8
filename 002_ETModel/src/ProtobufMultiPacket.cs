/*
 * Splits an oversized serialized message into one head packet and several body packets, and on the
 * receiving side rebuilds it per session before handing it to the session's normal read path. Send
 * takes the opcode from the first two bytes of the buffer. It sends head opcode 10001 carrying the
 * total length, the packet count and the first chunk, then one 10002 body per remaining chunk.
 * Receive starts a pooled MultiPackets assembly on the session from a head, and Append feeds
 * bodies into it. When Write reports completion, the stream goes through OnRead and the session
 * slot is cleared, so only one assembly per session is pending.
 */
using System.IO;

namespace ETModel
{
    public class ProtobufMultiPacket: IMultiPacketHandler
    {
        public void Send(Session session, MemoryStream memoryStream, int perPacketLength)
        {
            try
            {
                int length = (int)memoryStream.Length;
                byte[] buffer = memoryStream.GetBuffer();
                ushort opcode = System.BitConverter.ToUInt16(buffer, 0);

                // Messages over 4 MiB are refused; IsValidHead on the receiving side enforces the
                // same limit.
                if (length > 4194304)
                {
                    throw new System.Exception($"send packet of {opcode} is too large: {length}");
                }

                Log.Info($"Message({opcode}) is send by multi packets with the size({length}).");

                // Each packet carries perPacketLength minus 16 bytes of the message, and times is
                // a ceiling division. Example: length 10000 with perPacketLength 4096 gives
                // perBodyLength 4080 and times (10000 + 4079) / 4080 = 3.
                int perBodyLength = perPacketLength - 16;
                int times = (length + perBodyLength - 1) / perBodyLength;
                MemoryStream stream = session.Channel.GetStream("MultiPacket", perPacketLength);

                var head = new RPC_MultiPacketHead();
                head.Length = length;
                head.Times = times;
                head.Data = new System.ArraySegment<byte>(buffer, 0, perBodyLength);
                session.WriteToStream(10001, head, stream);
                session.Send(stream);

                for (int i = 1; i < times; ++i)
                {
                    var body = new RPC_MultiPacketBody();
                    int len = perBodyLength;
                    // Only the last chunk is shorter: in the example, i = 2 sends 10000 - 2 * 4080
                    // = 1840 bytes from offset 8160.
                    if (i == times - 1)
                    {
                        len = length - i * perBodyLength;
                    }

                    body.Data = new System.ArraySegment<byte>(buffer, i * perBodyLength, len);
                    session.WriteToStream(10002, body, stream);
                    session.Send(stream);
                }

                stream.Dispose();
            }
            catch(System.Exception e)
            {
                // Failures are logged and not rethrown, so the caller is not told that the message
                // was not sent.
                Log.Error(e);
            }
        }

        private static bool IsValidHead(int length, int times)
        {
            // Rejects zero or negative values and more packets than bytes; for example, length 3
            // with times 5 is refused.
            return length > 0 && length <= 4194304 && times > 0 && times <= length;
        }

        public void Receive(Session session, int length, int times, in System.ArraySegment<byte> segment)
        {
            // A new head that arrives while an assembly is pending is dropped, and the pending
            // assembly is kept.
            if (session.MultiPackets != null)
            {
                Log.Error("ProtobufMultiPacket/Receive: Last multi packets is waitting receive!!!");
                return;
            }

            if (!IsValidHead(length, times))
            {
                Log.Error($"ProtobufMultiPacket/Receive: Bad multi packet head (length: {length}, times: {times}), droped!!!");
                return;
            }

            Log.Info($"Begin receive multi packets of message({System.BitConverter.ToUInt16(segment.Array, segment.Offset)}).");
            // The assembly stream is sized for the 4 MiB maximum, and the head's own data is
            // written as the first chunk.
            session.MultiPackets = ConcurrentPool<MultiPackets>.Take();
            session.MultiPackets.Start(length, times, session.Channel.GetStream("MultiPacket", 4194304));
            session.MultiPackets.Write(segment.Array, segment.Offset, segment.Count);
        }

        public void Append(Session session, in System.ArraySegment<byte> segment)
        {
            if (session.MultiPackets == null)
            {
                Log.Error("ProtobufMultiPacket/Append: Can't find multi packet head, bad body was received, droped!!!");
                return;
            }

            // Write returning true marks the final chunk. The stream reaches OnRead before the
            // assembly is disposed and cleared, and only then can the next head be accepted.
            if (session.MultiPackets.Write(segment.Array, segment.Offset, segment.Count))
            {
                session.OnRead(session.MultiPackets.Stream);
                session.MultiPackets.Dispose();
                session.MultiPackets = null;
            }
        }

        /// <summary>
        /// Same checks and flow as the segment overload, for a whole byte array.
        /// </summary>
        public void Receive(Session session, int length, int times, byte[] bytes)
        {
            if (session.MultiPackets != null)
            {
                Log.Error("ProtobufMultiPacket/Receive: Last multi packets is waitting receive!!!");
                return;
            }

            if (!IsValidHead(length, times))
            {
                Log.Error($"ProtobufMultiPacket/Receive: Bad multi packet head (length: {length}, times: {times}), droped!!!");
                return;
            }

            Log.Info($"Begin receive multi packets of message({System.BitConverter.ToUInt16(bytes, 0)}).");
            session.MultiPackets = ConcurrentPool<MultiPackets>.Take();
            session.MultiPackets.Start(length, times, session.Channel.GetStream("MultiPacket", 4194304));
            session.MultiPackets.Write(bytes);
        }

        /// <summary>
        /// Same as the segment Append, for a whole byte array.
        /// </summary>
        public void Append(Session session, byte[] bytes)
        {
            if (session.MultiPackets == null)
            {
                Log.Error("ProtobufMultiPacket/Append: Can't find multi packet head, bad body was received, droped!!!");
                return;
            }

            if (session.MultiPackets.Write(bytes))
            {
                session.OnRead(session.MultiPackets.Stream);
                session.MultiPackets.Dispose();
                session.MultiPackets = null;
            }
        }
    }
}
