/*
 * Player summary with protobuf fields 1 to 9, plus helpers that move one instance, an array or a
 * list to bytes or Base64 text and back. An instance is written with a Base128 varint length
 * prefix and read back into the same object, while collections are written without a prefix, so
 * each output must go to its matching reader.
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
    [JsonBinary(5)]
    [ProtoContract(Serializer = typeof(PlayerFigureSerializer))]
    public class PlayerFigure : Serializer.IProtobuf, Serializer.IBufferFormatter, Serializer.IRedisText
    {
        public void Serialize(BufferWriter writer)
        {
            // Field number 0 means only the length goes before the body: a 200-byte body needs two
            // prefix bytes, since a varint carries seven bits per byte.
            RuntimeTypeModel.Default.SerializeWithLengthPrefix(writer.GetStream(), (object) this, typeof (PlayerFigure), PrefixStyle.Base128, 0);
        }
        
        public void Deserialize(BufferReader reader)
        {
            // Merges into this instance, so the bytes should come from Serialize(BufferWriter) or
            // Serialize().
            RuntimeTypeModel.Default.DeserializeWithLengthPrefix(reader.GetStream(), (object) this, typeof (PlayerFigure), PrefixStyle.Base128, 0);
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
            // Base64 grows the prefixed bytes by a third, rounded up to whole 4-character groups.
            return Convert.ToBase64String(Serialize());
        }

        public void FromRedisText(string text)
        {
            Deserialize(Convert.FromBase64String(text));
        }

        public static string ToString(PlayerFigure[] array) {
            return Convert.ToBase64String(ToBytes(array));
        }

        public static string ToString(List<PlayerFigure> list) {
            return Convert.ToBase64String(ToBytes(list));
        }

        public static PlayerFigure[] ToArray(string text) {
            return ToArray(Convert.FromBase64String(text));
        }

        public static List<PlayerFigure> ToList(string text) {
            return ToList(Convert.FromBase64String(text));
        }

        public static byte[] ToBytes(PlayerFigure[] array)
        {
            var writer = BufferWriter.Current;
            // Writes the whole array with no length prefix, unlike the instance methods, so the
            // instance Deserialize cannot read it.
            RuntimeTypeModel.Default.Serialize(writer.GetStream(), array);
            return writer.ToArray();
        }
        
        public static byte[] ToBytes(List<PlayerFigure> list)
        {
            var writer = BufferWriter.Current;
            RuntimeTypeModel.Default.Serialize(writer.GetStream(), list);
            return writer.ToArray(); 
        }
        
        public static PlayerFigure[] ToArray(byte[] bytes)
        {
            using var reader = BufferReader.GetInstance(bytes);
            // Builds a new array from bytes produced by ToBytes; the using declaration disposes
            // the reader after the read.
            return RuntimeTypeModel.Default.Deserialize<PlayerFigure[]>(reader.GetStream());
        }
        
        public static List<PlayerFigure> ToList(byte[] bytes) {
            using var reader = BufferReader.GetInstance(bytes);
            return RuntimeTypeModel.Default.Deserialize<List<PlayerFigure>>(reader.GetStream());
        }

        [ProtoMember(3)]
        public int Dist { get; set; }

        [ProtoMember(4)]
        public int Icon { get; set; }

        /// <summary>
        /// Frame, Title and Power are 64-bit and must stay paired with ReadInt64 and WriteInt64 in
        /// PlayerFigureSerializer.
        /// </summary>
        [ProtoMember(5)]
        public long Frame { get; set; }

        [ProtoMember(6)]
        public long Title { get; set; }

        [ProtoMember(7)]
        public int Level { get; set; }

        [ProtoMember(8)]
        public long Power { get; set; }

        [ProtoMember(9)]
        public int Payload { get; set; }

        [ProtoMember(1)]
        [DefaultValue("")]
        public string Guid { get; set; } = "";

        [ProtoMember(2)]
        [DefaultValue("")]
        public string Name { get; set; } = "";
    }
}
