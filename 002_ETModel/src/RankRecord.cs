/*
 * Holds a minimal leaderboard entry, with rank, score, Guid and one payload, and converts it to
 * and from bytes and Base64 text through the protobuf-net default type model. A single record is
 * written with a four-byte length prefix, while arrays and lists are written as one plain message
 * with no prefix, so the two byte forms are not interchangeable. Unlike RankMember it does not
 * override equality, so records compare by reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace ETModel
{
    [JsonBinary(1)]
    [ProtoContract(Serializer = typeof(RankRecordSerializer))]
    public class RankRecord : Serializer.IProtobuf, Serializer.IBufferFormatter, Serializer.IRedisText, IRankEntry
    {        
        [ProtoMember(1)]
        public int Rank { get; set; }
        [ProtoMember(2)]
        public long Score { get; set; }
        [ProtoMember(3), DefaultValue("")]
        public string Guid { get; set; } = "";
        [ProtoMember(4)]
        public int Payload { get; set; }
        /// <summary>
        /// SortValue carries no ProtoMember attribute; Create sets it equal to the truncated score.
        /// </summary>
        public long SortValue { get; set; }

        /// <summary>
        /// 创建排行记录
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="score"></param>
        /// <returns></returns>
        public static RankRecord Create(string guid, double score)
        {
            // The double is truncated toward zero: Create("a", 99.99) gives Score and SortValue of
            // 99.
            return new RankRecord { Guid = guid, Score = (long)score, SortValue = (long)score, };
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="writer"></param>
        public void Serialize(BufferWriter writer)
        {
            // Prefix style Fixed32 puts a 4-byte length before the message, letting
            // Deserialize(BufferReader) know where this record ends.
            ProtoBuf.Meta.RuntimeTypeModel.Default.SerializeWithLengthPrefix(writer.GetStream(), this, typeof(RankRecord), ProtoBuf.PrefixStyle.Fixed32, 0);
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="reader"></param>
        public void Deserialize(BufferReader reader)
        {
            ProtoBuf.Meta.RuntimeTypeModel.Default.DeserializeWithLengthPrefix(reader.GetStream(), this, typeof(RankRecord), ProtoBuf.PrefixStyle.Fixed32, 0);
        }
        /// <summary>
        /// Protobuf序列化
        /// </summary>
        public byte[] Serialize()
        {
            // Uses the writer from BufferWriter.Current and returns its contents through ToArray.
            var writer = BufferWriter.Current;
            this.Serialize(writer);
            return writer.ToArray();
        }
        /// <summary>
        /// Protobuf反序列化
        /// </summary>
        /// <param name="bytes"></param>
        public void Deserialize(byte[] bytes)
        {
            // Disposes the reader after the record is read into this instance, whether or not
            // reading succeeds.
            using (var reader = BufferReader.GetInstance(bytes))
            {
                this.Deserialize(reader);
            }
        }

        public string ToRedisText()
        {
            // Redis text is Base64 of the length-prefixed bytes; FromRedisText decodes it and
            // throws FormatException if the text is not valid Base64.
            return Convert.ToBase64String(this.Serialize());
        }
        public void FromRedisText(string text)
        {
            this.Deserialize(Convert.FromBase64String(text));
        }

        public static string ToString(RankRecord[] array)
        {
            return Convert.ToBase64String(ToBytes(array));
        }
        public static string ToString(List<RankRecord> list)
        {
            return Convert.ToBase64String(ToBytes(list));
        }
        public static RankRecord[] ToArray(string text)
        {
            return ToArray(Convert.FromBase64String(text));
        }
        public static List<RankRecord> ToList(string text)
        {
            return ToList(Convert.FromBase64String(text));
        }
        public static byte[] ToBytes(RankRecord[] array)
        {
            var writer = BufferWriter.Current;
            // The whole array goes out as a single message without a length prefix, so only
            // ToArray or ToList can read it back.
            ProtoBuf.Meta.RuntimeTypeModel.Default.Serialize(writer.GetStream(), array);
            return writer.ToArray();
        }
        public static byte[] ToBytes(List<RankRecord> list)
        {
            var writer = BufferWriter.Current;
            ProtoBuf.Meta.RuntimeTypeModel.Default.Serialize(writer.GetStream(), list);
            return writer.ToArray();
        }
        public static RankRecord[] ToArray(byte[] bytes)
        {
            using (var reader = BufferReader.GetInstance(bytes)) 
            {
                // Decodes the complete stream as one collection message; the reader is disposed
                // before the result returns.
                return ProtoBuf.Meta.RuntimeTypeModel.Default.Deserialize<RankRecord[]>(reader.GetStream());
            }
        }
        public static List<RankRecord> ToList(byte[] bytes)
        {
            using (var reader = BufferReader.GetInstance(bytes))
            {
                return ProtoBuf.Meta.RuntimeTypeModel.Default.Deserialize<List<RankRecord>>(reader.GetStream());
            }
        }
    }
}
