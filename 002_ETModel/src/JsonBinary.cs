/*
 * Provides byte-array and Base64 round trips for types that implement their own field-by-field
 * Serialize(BufferWriter) and Deserialize(BufferReader). All writing goes through the calling
 * thread's shared BufferWriter.Current, which is emptied on each fetch, so a value's Serialize
 * must not fetch Current again while writing. Collections are encoded as a varint element count
 * followed by each element's own encoding, and the readers rebuild elements with new T() in the
 * same order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ETModel
{
    /// <summary>
    /// 自动序列化接口:Generator自动生成实现
    /// </summary>
    public abstract class ABufferFormatter : Serializer.IBufferFormatter
    {
        public abstract void Serialize(BufferWriter writer);
        public abstract void Deserialize(BufferReader reader);

        public virtual byte[] Serialize()
        {
            BufferWriter writer = BufferWriter.Current;
            Serialize(writer);
            return writer.ToArray();
        }
        public virtual void Deserialize(byte[] bytes)
        {
            // The reader comes from BufferReader.GetInstance, and the using block disposes it once
            // Deserialize returns.
            using (BufferReader reader = BufferReader.GetInstance(bytes))
            {
                Deserialize(reader);
            }
        }
    }
    //注意：Json转换为的是类或者结构体的JsonBinary对象
    public abstract class AJsonBinary<T> : ABufferFormatter where T : Serializer.IBufferFormatter, new()
    {
        #region ToBytes
        public static byte[] ToBytes(T value)
        {
            BufferWriter writer = BufferWriter.Current;
            value.Serialize(writer);
            return writer.ToArray();
        }
        public static byte[] ToBytes(T[] array)
        {
            BufferWriter writer = BufferWriter.Current;
            int length = array.Length;
            // The count is written first as a varint so ToArray and ToList know how many elements
            // to read; a null array or list throws here.
            writer.WriteVarLenInt32(length);
            for (int i = 0; i < length; i++)
            {
                array[i].Serialize(writer);
            }
            return writer.ToArray();
        }
        public static byte[] ToBytes(List<T> list)
        {
            BufferWriter writer = BufferWriter.Current;
            int count = list.Count;
            writer.WriteVarLenInt32(count);
            for (int i = 0; i < count; i++)
            {
                list[i].Serialize(writer);
            }
            return writer.ToArray();
        }
        #endregion
        #region ToObject
        public static T FromBytes(byte[] bytes)
        {
            using (BufferReader reader = BufferReader.GetInstance(bytes))
            {
                T value = new T();
                value.Deserialize(reader);
                return value;
            }
        }
        public static T[] ToArray(byte[] bytes)
        {
            using (BufferReader reader = BufferReader.GetInstance(bytes))
            {
                int length = reader.ReadVarLenInt32();
                // A negative count can only come from bad data. Capping the initial capacity at
                // the input's byte count stops a bogus huge count from allocating a huge list
                // before reading fails.
                if (length < 0) throw new InvalidDataException($"invalid array length {length}.");
                if (length == 0) return Array.Empty<T>();
                List<T> items = new List<T>(Math.Min(length, bytes.Length));
                for (int i = 0; i < length; i++)
                {
                    T value = new T();
                    value.Deserialize(reader);
                    items.Add(value);
                }
                return items.ToArray();
            }
        }
        public static List<T> ToList(byte[] bytes)
        {
            using (BufferReader reader = BufferReader.GetInstance(bytes))
            {
                int lenght = reader.ReadVarLenInt32();
                if (lenght < 0) throw new InvalidDataException($"invalid list length {lenght}.");
                // Unlike ToArray, which returns an empty array, a zero count here gives null, so
                // an empty list written by ToBytes reads back as null.
                if (lenght == 0) return null;
                List<T> list = new List<T>(Math.Min(lenght, bytes.Length));
                for (int i = 0; i < lenght; i++)
                {
                    T value = new T();
                    value.Deserialize(reader);
                    list.Add(value);
                }
                return list;
            }
        }
        #endregion
        #region ToString
        public static string ToString(T[] array)
        {
            // The text forms are the Base64 of the same bytes; the string overloads decode Base64
            // first and throw FormatException on invalid text.
            return Convert.ToBase64String(ToBytes(array));
        }
        public static string ToString(List<T> list)
        {
            return Convert.ToBase64String(ToBytes(list));
        }
        #endregion
        #region ToObject With String
        public static T[] ToArray(string text)
        {
            return ToArray(Convert.FromBase64String(text));
        }
        public static List<T> ToList(string text)
        {
            return ToList(Convert.FromBase64String(text));
        }
        #endregion
    }
}
