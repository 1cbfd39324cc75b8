/*
 * Legion summary with protobuf fields 1 to 11, plus helpers that convert one instance, an array or
 * a list to bytes or Base64 text and back. Single instances use a Base128 length prefix and are
 * merged into the existing object on read, while collections are written unprefixed, so each form
 * must be read by its counterpart. The properties are declared in a different order from their
 * field numbers, but LegionFigureSerializer writes them by number.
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
    [JsonBinary(4)]
    [ProtoContract(Serializer = typeof(LegionFigureSerializer))]
    public class LegionFigure : Serializer.IProtobuf, Serializer.IBufferFormatter, Serializer.IRedisText
    {
        public void Serialize(BufferWriter writer)
        {
            // The length prefix lets a reader stop at the end of this object; an 11-byte body, for
            // instance, is preceded by a single byte because its length is under 128.
            RuntimeTypeModel.Default.SerializeWithLengthPrefix(writer.GetStream(), (object) this, typeof (LegionFigure), PrefixStyle.Base128, 0);
        }
        
        public void Deserialize(BufferReader reader)
        {
            RuntimeTypeModel.Default.DeserializeWithLengthPrefix(reader.GetStream(), (object) this, typeof (LegionFigure), PrefixStyle.Base128, 0);
        }
        
        public byte[] Serialize()
        {
            var writer = BufferWriter.Current;
            Serialize(writer);
            return writer.ToArray();
        }
        
        public void Deserialize(byte[] bytes)
        {
            // The using declaration disposes the reader once Deserialize returns.
            using var reader = BufferReader.GetInstance(bytes);
            Deserialize(reader);
        }

        public string ToRedisText()
        {
            return Convert.ToBase64String(Serialize());
        }

        public void FromRedisText(string text)
        {
            // Expects text from ToRedisText, not from the static ToString, since only ToRedisText
            // output carries the length prefix.
            Deserialize(Convert.FromBase64String(text));
        }

        public static string ToString(LegionFigure[] array) {
            return Convert.ToBase64String(ToBytes(array));
        }

        public static string ToString(List<LegionFigure> list) {
            return Convert.ToBase64String(ToBytes(list));
        }

        public static LegionFigure[] ToArray(string text) {
            return ToArray(Convert.FromBase64String(text));
        }

        public static List<LegionFigure> ToList(string text) {
            return ToList(Convert.FromBase64String(text));
        }

        public static byte[] ToBytes(LegionFigure[] array)
        {
            var writer = BufferWriter.Current;
            // Serializes the collection without a prefix, so the result suits only the static
            // ToArray or ToList.
            RuntimeTypeModel.Default.Serialize(writer.GetStream(), array);
            return writer.ToArray();
        }
        
        public static byte[] ToBytes(List<LegionFigure> list)
        {
            var writer = BufferWriter.Current;
            RuntimeTypeModel.Default.Serialize(writer.GetStream(), list);
            return writer.ToArray(); 
        }
        
        public static LegionFigure[] ToArray(byte[] bytes)
        {
            using var reader = BufferReader.GetInstance(bytes);
            return RuntimeTypeModel.Default.Deserialize<LegionFigure[]>(reader.GetStream());
        }
        
        public static List<LegionFigure> ToList(byte[] bytes) {
            using var reader = BufferReader.GetInstance(bytes);
            return RuntimeTypeModel.Default.Deserialize<List<LegionFigure>>(reader.GetStream());
        }

        [ProtoMember(3)]
        public int Icon { get; set; }

        [ProtoMember(4)]
        public int Level { get; set; }

        [ProtoMember(5)]
        public int Exp { get; set; }

        [ProtoMember(6)]
        public int Count { get; set; }

        [ProtoMember(8)]
        public bool NeedAuth { get; set; }

        [ProtoMember(9)]
        public int AuthPower { get; set; }

        [ProtoMember(10)]
        public int State { get; set; }

        [ProtoMember(11)]
        public int Dist { get; set; }

        /// <summary>
        /// Guid, Name and Slogan start as empty strings to match their DefaultValue; they are
        /// fields 1, 2 and 7 even though they are declared last.
        /// </summary>
        [ProtoMember(1)]
        [DefaultValue("")]
        public string Guid { get; set; } = "";

        [ProtoMember(2)]
        [DefaultValue("")]
        public string Name { get; set; } = "";

        [ProtoMember(7)]
        [DefaultValue("")]
        public string Slogan { get; set; } = "";
    }
}
