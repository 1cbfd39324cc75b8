/*
 * Bullet-chat entry with protobuf field numbers, plus helpers that turn one instance, an array or
 * a list into bytes or Base64 text and back. Single instances carry a Base128 length prefix and
 * collections do not, so each byte form must go back through its own reader. Filter keeps the
 * unfiltered text in a field that the serializer never writes.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
using ProtoBuf.Meta;

// ReSharper disable InconsistentNaming
// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace ETModel
{
    [JsonBinary(6)]
    [ProtoContract(Serializer = typeof(BulletChatSerializer))]
    public class BulletChat : Serializer.IProtobuf, Serializer.IBufferFormatter, Serializer.IRedisText {
        /// <summary>
        /// Holds the text from before Filter ran; it has no ProtoMember and no case in
        /// BulletChatSerializer, so it is lost on any round trip.
        /// </summary>
        public string FilterMessage;

        public void Serialize(BufferWriter writer)
        {
            // Field number 0 puts only a varint length before the body: a 10-byte body gets one
            // prefix byte, because lengths under 128 fit in one byte.
            RuntimeTypeModel.Default.SerializeWithLengthPrefix(writer.GetStream(), (object) this, typeof (BulletChat), PrefixStyle.Base128, 0);
        }
        
        public void Deserialize(BufferReader reader)
        {
            // Reads into this existing instance, so fields absent from the data keep their current
            // values.
            RuntimeTypeModel.Default.DeserializeWithLengthPrefix(reader.GetStream(), (object) this, typeof (BulletChat), PrefixStyle.Base128, 0);
        }
        
        public byte[] Serialize()
        {
            var writer = BufferWriter.Current;
            Serialize(writer);
            return writer.ToArray();
        }
        
        public void Deserialize(byte[] bytes)
        {
            using var reader = BufferReader.GetInstance(bytes);
            Deserialize(reader);
        }

        public string ToRedisText()
        {
            // The 10-byte body plus its prefix byte gives 11 bytes, which Base64 turns into 16
            // characters.
            return Convert.ToBase64String(Serialize());
        }

        public void FromRedisText(string text)
        {
            Deserialize(Convert.FromBase64String(text));
        }

        public static string ToString(BulletChat[] array) {
            return Convert.ToBase64String(ToBytes(array));
        }

        public static string ToString(List<BulletChat> list) {
            return Convert.ToBase64String(ToBytes(list));
        }

        public static BulletChat[] ToArray(string text) {
            return ToArray(Convert.FromBase64String(text));
        }

        public static List<BulletChat> ToList(string text) {
            return ToList(Convert.FromBase64String(text));
        }

        public static byte[] ToBytes(BulletChat[] array)
        {
            var writer = BufferWriter.Current;
            // No length prefix is written here, so these bytes suit the static ToArray or ToList,
            // not the instance Deserialize.
            RuntimeTypeModel.Default.Serialize(writer.GetStream(), array);
            return writer.ToArray();
        }
        
        public static byte[] ToBytes(List<BulletChat> list)
        {
            var writer = BufferWriter.Current;
            RuntimeTypeModel.Default.Serialize(writer.GetStream(), list);
            return writer.ToArray(); 
        }
        
        public static BulletChat[] ToArray(byte[] bytes)
        {
            using var reader = BufferReader.GetInstance(bytes);
            return RuntimeTypeModel.Default.Deserialize<BulletChat[]>(reader.GetStream());
        }
        
        public static List<BulletChat> ToList(byte[] bytes) {
            using var reader = BufferReader.GetInstance(bytes);
            return RuntimeTypeModel.Default.Deserialize<List<BulletChat>>(reader.GetStream());
        }

        [ProtoMember(1)]
        public long Id { get; set; }

        [ProtoMember(2)]
        public int Room { get; set; }

        [ProtoMember(3)]
        public int Screen { get; set; }

        [ProtoMember(4)]
        public int Type { get; set; }

        [ProtoMember(5)]
        public int State { get; set; }

        [ProtoMember(7)]
        public int Payload { get; set; }

        [ProtoMember(10)]
        public int Dist { get; set; }

        [ProtoMember(11)]
        public long ActorId { get; set; }

        public void Filter()
        {
            // The original is saved before Message is replaced; a second call would save text that
            // is already filtered.
            FilterMessage = Message;
            Message = WordFilter.I.Filter(Message);
        }

        public string GetLogMessage()
        {
            // Falls back to Message when Filter never ran or when the saved text was lost in
            // serialization.
            if (string.IsNullOrEmpty(FilterMessage))
                return Message;
            return FilterMessage;
        }

        [ProtoMember(6)]
        [DefaultValue("")]
        public string Message { get; set; } = "";

        [ProtoMember(12)]
        [DefaultValue("")]
        public string Name { get; set; } = "";
    }
}
