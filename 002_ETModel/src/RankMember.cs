/*
 * Holds one leaderboard entry with display data and converts it to and from bytes and Base64 text
 * through the protobuf-net default type model. A single entry is written with a four-byte length
 * prefix, while arrays and lists are written as one plain message with no prefix, so the two byte
 * forms are not interchangeable. The instance methods stack: text goes through Base64, then byte
 * arrays, then the buffer reader or writer. Identity is the Guid alone, which drives both equality
 * and hashing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace ETModel
{
    [JsonBinary(2)]
    [ProtoContract(Serializer = typeof(RankMemberSerializer))]
    public class RankMember : Serializer.IProtobuf, Serializer.IBufferFormatter, Serializer.IRedisText, IRankEntry, IEquatable<RankMember>
    {
        /// <summary>
        /// Shared placeholder with an empty Guid and zero numbers; under the Guid-only equality
        /// below, any entry whose Guid is empty compares equal to it.
        /// </summary>
        public static readonly RankMember Null = new RankMember();

        [ProtoMember(1)]
        public int Rank { get; set; }
        [ProtoMember(2)]
        public long Score { get; set; }
        [ProtoMember(3), DefaultValue("")]
        public string Guid { get; set; } = "";
        [ProtoMember(4)]
        public int Payload { get; set; }
        [ProtoMember(5), DefaultValue("")]
        public string Name { get; set; } = "";
        [ProtoMember(6)]
        public int Icon { get; set; }
        [ProtoMember(7)]
        public long Title { get; set; }
        [ProtoMember(8)]
        public long Frame { get; set; }
        [ProtoMember(9)]
        public int Dist { get; set; }
        /// <summary>
        /// OverwriteList asks that reading into an existing instance replace this array instead of
        /// appending to it.
        /// </summary>
        [ProtoMember(10, OverwriteList = true, IsPacked = true)]
        public int[] Payloads { get; set; }
        [ProtoMember(11)]
        public long Power { get; set; }

        //自己特殊使用
        public int LegionLevel
        {
            get { return (int)Frame; }
            set
            {
                // Levels of zero or below are stored as 1, so setting -5 leaves Frame at 1; the
                // getter narrows Frame back to int.
                if (value <= 0)
                    value = 1;
                Frame = value;
            }
        }

        public long SortValue { get; set; }

        /// <summary>
        /// 创建排行记录
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="score"></param>
        /// <returns></returns>
        public static RankMember Create(string guid, double score)
        {
            // Casting the double truncates toward zero, so a score of 12.9 becomes 12 and -3.7
            // becomes -3, for both Score and SortValue.
            return new RankMember { Guid = guid, Score = (long)score, SortValue = (long)score, };
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="writer"></param>
        public void Serialize(BufferWriter writer)
        {
            // Fixed32 puts a 4-byte length ahead of the message, letting the reader know where
            // this entry ends; with that prefix style the field number 0 is not written.
            ProtoBuf.Meta.RuntimeTypeModel.Default.SerializeWithLengthPrefix(writer.GetStream(), this, typeof(RankMember), ProtoBuf.PrefixStyle.Fixed32, 0);
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="reader"></param>
        public void Deserialize(BufferReader reader)
        {
            // Expects the same 4-byte length prefix and reads the message into this instance
            // rather than creating a new one.
            ProtoBuf.Meta.RuntimeTypeModel.Default.DeserializeWithLengthPrefix(reader.GetStream(), this, typeof(RankMember), ProtoBuf.PrefixStyle.Fixed32, 0);
        }
        /// <summary>
        /// Protobuf序列化
        /// </summary>
        public byte[] Serialize()
        {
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
            using (var reader = BufferReader.GetInstance(bytes)) 
            {
                this.Deserialize(reader);
            }
        }

        public override bool Equals(object obj)
        {
            RankMember other = obj as RankMember;
            if (other == null)
                return false;
            // Only Guid decides equality, so two entries with the same Guid but different scores
            // or ranks are equal.
            return this.Guid == other.Guid;
        }
        public bool Equals(RankMember other)
        {
            if (other == null)
                return false;
            return this.Guid == other.Guid;
        }

        public override int GetHashCode()
        {
            // The hash comes from Guid alone to stay consistent with Equals; a null Guid hashes to
            // 0.
            if (Guid == null)
                return 0;
            return Guid.GetHashCode();
        }

        public string ToRedisText()
        {
            // Redis text is Base64 of the length-prefixed bytes; FromRedisText reverses it, and
            // Convert.FromBase64String throws FormatException on text that is not valid Base64.
            return Convert.ToBase64String(this.Serialize());
        }
        public void FromRedisText(string text)
        {
            this.Deserialize(Convert.FromBase64String(text));
        }

        /// <summary>
        /// Collection text is Base64 of ToBytes, so it carries no per-entry length prefix and must
        /// be read with ToArray or ToList.
        /// </summary>
        public static string ToString(RankMember[] array)
        {
            return Convert.ToBase64String(ToBytes(array));
        }
        public static string ToString(List<RankMember> list)
        {
            return Convert.ToBase64String(ToBytes(list));
        }
        public static RankMember[] ToArray(string text)
        {
            return ToArray(Convert.FromBase64String(text));
        }
        public static List<RankMember> ToList(string text)
        {
            return ToList(Convert.FromBase64String(text));
        }
        public static byte[] ToBytes(RankMember[] array)
        {
            var writer = BufferWriter.Current;
            // The whole array goes out as a single message, so the result is read back with
            // ToArray(byte[]) or ToList(byte[]), not with Deserialize.
            ProtoBuf.Meta.RuntimeTypeModel.Default.Serialize(writer.GetStream(), array);
            return writer.ToArray();
        }
        public static byte[] ToBytes(List<RankMember> list)
        {
            var writer = BufferWriter.Current;
            ProtoBuf.Meta.RuntimeTypeModel.Default.Serialize(writer.GetStream(), list);
            return writer.ToArray();
        }
        public static RankMember[] ToArray(byte[] bytes)
        {
            using (var reader = BufferReader.GetInstance(bytes)) 
            {
                return ProtoBuf.Meta.RuntimeTypeModel.Default.Deserialize<RankMember[]>(reader.GetStream());
            }
        }
        public static List<RankMember> ToList(byte[] bytes)
        {
            using (var reader = BufferReader.GetInstance(bytes))
            { 
                return ProtoBuf.Meta.RuntimeTypeModel.Default.Deserialize<List<RankMember>>(reader.GetStream());
            }
        }
    }
}
