/*
 * Holds one chat message and moves it between forms: protobuf bytes with a varint length prefix,
 * Base64 text for Redis, and whole lists or arrays as Base64 or bytes. Only the members tagged
 * ProtoMember travel; the original text kept by filtering and the target fields stay in memory.
 * Filter swaps in the word-filtered message while keeping the original, and GetLogMessage picks
 * the original for logs when one exists. The static Load turns stored text back into a list,
 * leaving it empty when the text does not parse.
 */
using ETModel;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ETModel
{
    /// <summary>
    /// 聊天消息（用于持久化的对象）
    /// </summary>
    [JsonBinary((int)Serializer.IBufferFormatterPort.Chat)]
    [ProtoContract(Serializer = typeof(ChatSerializer))]
    public class Chat : Serializer.IProtobuf, Serializer.IBufferFormatter, Serializer.IRedisText
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        [ProtoMember(1)]
        public long Id { get; set; }

        /// <summary>
        /// 消息通道
        /// </summary>
        [ProtoMember(2)]
        public int Channel { get; set; }

        /// <summary>
        /// 消息类型
        /// </summary>
        [ProtoMember(3)]
        public int Type { get; set; }

        /// <summary>
        /// 消息状态
        /// </summary>
        [ProtoMember(4)]
        public int State { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        [ProtoMember(5)]
        public int Time { get; set; }

        /// <summary>
        /// 消息内容
        /// </summary>
        [ProtoMember(6), DefaultValue("")]
        public string Message { get; set; } = "";

        /// <summary>
        /// 消息的 Payload
        /// </summary>
        [ProtoMember(7)]
        public int Payload { get; set; }

        /// <summary>
        /// 消息的 Payloads
        /// </summary>
        [ProtoMember(8, OverwriteList = true, IsPacked = true)]
        public int[] Payloads { get; set; }

        /// <summary>
        /// 消息发起人的 ActorID
        /// </summary>
        [ProtoMember(9)]
        public long ActorId { get; set; }

        /// <summary>
        /// 消息发起人的名称
        /// </summary>
        [ProtoMember(10), DefaultValue("")]
        public string Name { get; set; } = "";


        /// <summary>
        /// 玩家头像
        /// </summary>
        [ProtoMember(11)]
        public int Icon { get; set; }

        /// <summary>
        /// 玩家头像框
        /// </summary>
        [ProtoMember(12)]
        public long HeadFrame { get; set; }

        /// <summary>
        /// 玩家头衔
        /// </summary>
        [ProtoMember(13)]
        public long Title { get; set; }

        /// <summary>
        /// 聊天框
        /// </summary>
        [ProtoMember(14)]
        public long ChatFrame { get; set; }

        /// <summary>
        /// 玩家区号
        /// </summary>
        [ProtoMember(15)]
        public int Dist { get; set; }
        /// <summary>
        /// 玩家军团基础信息
        /// </summary>
        [ProtoMember(16)]
        public LegionFigure Legion { get; set; }
        /// <summary>
        /// 玩家遗物信息
        /// </summary>
        [ProtoMember(17, OverwriteList = true, IsPacked = true)]
        public int[] Relics { get; set; }

        /// <summary>
        /// Set only by Filter; null or empty means no filtering has happened, which GetLogMessage
        /// relies on.
        /// </summary>
        public string FilterMessage;
        public string TargetGuid;
        public string TargetName;
        /// <summary>
        /// 是否系统消息
        /// </summary>
        public bool IsSystem => Type == (int)ChatType.System;
        /// <summary>
        /// 是否普通消息
        /// </summary>
        public bool IsNormal => Type == (int)ChatType.Normal;
        /// <summary>
        /// 是否已删除
        /// </summary>
        public bool IsRemoved => (State & (int)ChatState.Removed) > 0;
        /// <summary>
        /// 是否已读
        /// </summary>
        public bool IsRead => (State & (int)ChatState.Read) > 0;

        public void Filter()
        {
            // The original is saved before Message is replaced; a second call would save the
            // already filtered text instead.
            FilterMessage = Message;
            Message = WordFilter.I.Filter(Message);
        }

        public string GetLogMessage()
        {
            // An empty original counts as none, so a filtered empty message logs the current
            // Message.
            if (string.IsNullOrEmpty(FilterMessage))
            {
                return Message;
            }
            return FilterMessage;
        }

        #region IBufferFormatter

        public void Serialize(BufferWriter writer)
        {
            // With PrefixStyle.Base128 and field number 0, protobuf-net writes only the varint
            // byte length before the message, with no field header, so several chats can follow
            // one another in a stream.
            RuntimeTypeModel.Default.SerializeWithLengthPrefix(writer.GetStream(), this, typeof(Chat), PrefixStyle.Base128, 0);
        }

        public void Deserialize(BufferReader reader)
        {
            // Reads one length-prefixed message into this instance; fields absent from the data
            // keep their current values, and Payloads and Relics are replaced rather than appended
            // because of OverwriteList.
            RuntimeTypeModel.Default.DeserializeWithLengthPrefix(reader.GetStream(), this, typeof(Chat), PrefixStyle.Base128, 0);
        }

        #endregion

        #region IProtobuf

        /// <summary>
        /// 序列化
        /// </summary>
        public byte[] Serialize()
        {
            // Writes through the BufferWriter.Current instance; the bytes carry the length prefix
            // from Serialize(writer), so Deserialize(byte[]) expects that same prefix.
            BufferWriter writer = BufferWriter.Current;
            Serialize(writer);
            return writer.ToArray();
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        public void Deserialize(byte[] bytes)
        {
            // The reader is disposed when the using block ends, even if parsing throws.
            using (BufferReader reader = BufferReader.GetInstance(bytes))
            {
                Deserialize(reader);
            }
        }

        #endregion

        #region IRedisText

        /// <summary>
        /// 序列化为文本
        /// </summary>
        public string ToRedisText()
        {
            // Base64 turns the length-prefixed bytes into text; FromRedisText reverses it and
            // throws FormatException on text that is not Base64.
            return System.Convert.ToBase64String(Serialize());
        }

        /// <summary>
        /// 从文本中反序列化
        /// </summary>
        public void FromRedisText(string text)
        {
            Deserialize(System.Convert.FromBase64String(text));
        }

        #endregion

        #region Static

        /// <summary>
        /// The list and array forms use plain protobuf-net collection serialization with no outer
        /// length prefix, a different layout from the single-chat form, so they must be read back
        /// with ToArray or ToList.
        /// </summary>
        public static string ToString(Chat[] array)
        {
            return System.Convert.ToBase64String(ToBytes(array));
        }

        public static string ToString(List<Chat> list)
        {
            return System.Convert.ToBase64String(ToBytes(list));
        }

        public static Chat[] ToArray(string text)
        {
            return ToArray(System.Convert.FromBase64String(text));
        }

        public static List<Chat> ToList(string text)
        {
            return ToList(System.Convert.FromBase64String(text));
        }

        public static byte[] ToBytes(Chat[] array)
        {
            BufferWriter writer = BufferWriter.Current;
            RuntimeTypeModel.Default.Serialize<Chat[]>(writer.GetStream(), array);
            return writer.ToArray();
        }

        public static byte[] ToBytes(List<Chat> list)
        {
            BufferWriter writer = BufferWriter.Current;
            RuntimeTypeModel.Default.Serialize<List<Chat>>(writer.GetStream(), list);
            return writer.ToArray();
        }

        public static Chat[] ToArray(byte[] bytes)
        {
            using (BufferReader reader = BufferReader.GetInstance(bytes))
            {
                return RuntimeTypeModel.Default.Deserialize<Chat[]>(reader.GetStream());
            }
        }

        public static List<Chat> ToList(byte[] bytes)
        {
            using (BufferReader reader = BufferReader.GetInstance(bytes))
            {
                return RuntimeTypeModel.Default.Deserialize<List<Chat>>(reader.GetStream());
            }
        }

        /// <summary>
        /// Fills list with the history stored under name as ToString(List) wrote it; text that
        /// does not parse is logged and false returned, the list left empty.
        /// </summary>
        public static bool Load(string name, string text, List<Chat> list)
        {
            // Clearing first makes a successful load replace any earlier contents instead of
            // adding to them.
            list.Clear();
            try
            {
                list.AddRange(ToList(text));
                return true;
            }
            catch (System.Exception e)
            {
                // Only the exception message is logged, with the name showing which history
                // failed.
                Log.Error($"Chat history of {name} does not parse: {e.Message}");
                // Cleared again so the list ends empty however the failure happened.
                list.Clear();
                return false;
            }
        }

        #endregion
    }
}
