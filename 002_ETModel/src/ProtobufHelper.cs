/*
 * Serializes and deserializes protobuf-net messages, and adapts several byte buffer types to
 * protobuf-net's memory converter interface. ByteMemoryConverter lets byte[], ArraySegment<byte>,
 * Memory<byte> and ReadOnlyMemory<byte> values be measured, viewed as writable Memory<byte>, and
 * grown to a requested size. ProtobufHelper writes messages with Serializer.Serialize and reads
 * them with RuntimeTypeModel.Default.Deserialize. Its byte-array FromBytes overloads wrap their
 * input in a span and pass it to the span-based overload, and the overloads that take an existing
 * message use its runtime type and fill that instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ProtoBuf;
using ProtoBuf.Meta;
using ProtoBuf.Serializers;

namespace ETModel
{
    public class ByteMemoryConverter : IMemoryConverter<byte[], byte>, IMemoryConverter<ArraySegment<byte>, byte>, IMemoryConverter<Memory<byte>, byte>, IMemoryConverter<ReadOnlyMemory<byte>, byte>
    {
        /// <summary>
        /// Holds no state, so one shared instance serves every caller.
        /// </summary>
        public static readonly ByteMemoryConverter Instance = new ByteMemoryConverter();

        /// <summary>
        /// additionalCapacity is used as the total length of the result. Memory that is not
        /// array-backed gets a fresh array, and its old bytes are not copied. Otherwise the backing
        /// array is reused and grown by Array.Resize, which keeps the existing bytes, e.g. a
        /// 10-byte array with capacity 16 becomes 16 bytes. If the array is already long enough,
        /// the value is only re-sliced from index 0.
        /// </summary>
        public Memory<byte> Expand(ISerializationContext context, ref Memory<byte> value, int additionalCapacity)
        {
            byte[] bytes;
            if (!MemoryMarshal.TryGetArray<byte>(value, out var segment))
            {
                bytes = new byte[additionalCapacity];
                value = new Memory<byte>(bytes);
            }
            else
            {
                bytes = segment.Array;
                if (bytes.Length < additionalCapacity)
                {
                    Array.Resize(ref bytes, additionalCapacity);
                    value = new Memory<byte>(bytes);
                }
                else if (value.Length != additionalCapacity)
                {
                    value = new Memory<byte>(bytes, 0, additionalCapacity);
                }
            }

            return value;
        }

        /// <summary>
        /// A null array counts as length 0, so Array.Resize allocates one. The returned memory is
        /// exactly additionalCapacity long even when the array is longer, e.g. 32 bytes with
        /// capacity 8 gives the first 8.
        /// </summary>
        public Memory<byte> Expand(ISerializationContext context, ref byte[] value, int additionalCapacity)
        {
            if ((value == null ? 0 : value.Length) < additionalCapacity)
            {
                Array.Resize(ref value, additionalCapacity);
            }

            return new Memory<byte>(value, 0, additionalCapacity);
        }

        public Memory<byte> Expand(ISerializationContext context, ref ArraySegment<byte> value, int additionalCapacity)
        {
            // A default segment has a null Array, so it gets a new buffer of the requested size.
            var arr = value.Array ?? new byte[additionalCapacity];
            if (arr.Length < additionalCapacity)
            {
                Array.Resize(ref arr, additionalCapacity);
            }

            // The segment is rewritten unless it already spans index 0 to additionalCapacity. This
            // keeps the ref value and the returned memory over the same bytes; a resized array
            // always triggers this, since its old Count was too short.
            if (value.Count != additionalCapacity || value.Offset != 0)
            {
                value = new ArraySegment<byte>(arr, 0, additionalCapacity);
            }

            return new Memory<byte>(arr, 0, additionalCapacity);
        }

        public Memory<byte> Expand(ISerializationContext context, ref ReadOnlyMemory<byte> value, int additionalCapacity)
        {
            byte[] bytes;
            // Memory that is not array-backed gets a fresh array and loses its contents. Either
            // way, a writable view is stored back into the read-only ref.
            if (!MemoryMarshal.TryGetArray(value, out var segment))
            {
                bytes = new byte[additionalCapacity];
            }
            else
            {
                bytes = segment.Array;
            }

            if (bytes.Length < additionalCapacity)
            {
                Array.Resize(ref bytes, additionalCapacity);
            }

            Memory<byte> tmp = new Memory<byte>(bytes, 0, additionalCapacity);
            value = tmp;
            return tmp;
        }

        /// <summary>
        /// These explicit interface members forward to the public overloads below, which are chosen
        /// by argument type.
        /// </summary>
        byte[] IMemoryConverter<byte[], byte>.NonNull(in byte[] value) => NonNull(in value);

        int IMemoryConverter<byte[], byte>.GetLength(in byte[] value) => GetLength(in value);

        Memory<byte> IMemoryConverter<byte[], byte>.GetMemory(in byte[] value) => GetMemory(in value);

        ArraySegment<byte> IMemoryConverter<ArraySegment<byte>, byte>.NonNull(in ArraySegment<byte> value) => NonNull(in value);

        int IMemoryConverter<ArraySegment<byte>, byte>.GetLength(in ArraySegment<byte> value) => GetLength(in value);

        Memory<byte> IMemoryConverter<ArraySegment<byte>, byte>.GetMemory(in ArraySegment<byte> value) => GetMemory(in value);

        Memory<byte> IMemoryConverter<Memory<byte>, byte>.NonNull(in Memory<byte> value) => NonNull(in value);

        int IMemoryConverter<Memory<byte>, byte>.GetLength(in Memory<byte> value) => GetLength(in value);

        Memory<byte> IMemoryConverter<Memory<byte>, byte>.GetMemory(in Memory<byte> value) => GetMemory(in value);

        ReadOnlyMemory<byte> IMemoryConverter<ReadOnlyMemory<byte>, byte>.NonNull(in ReadOnlyMemory<byte> value) => NonNull(in value);

        int IMemoryConverter<ReadOnlyMemory<byte>, byte>.GetLength(in ReadOnlyMemory<byte> value) => GetLength(in value);

        Memory<byte> IMemoryConverter<ReadOnlyMemory<byte>, byte>.GetMemory(in ReadOnlyMemory<byte> value) => GetMemory(in value);

        public int GetLength(in Memory<byte> value) => value.Length;

        /// <summary>
        /// A null array reports length 0, matching NonNull below.
        /// </summary>
        public int GetLength(in byte[] value) => value == null ? 0 : value.Length;

        public int GetLength(in ArraySegment<byte> value) => value.Count;

        public int GetLength(in ReadOnlyMemory<byte> value) => value.Length;

        public Memory<byte> GetMemory(in Memory<byte> value) => value;

        public Memory<byte> GetMemory(in byte[] value) => value;

        public Memory<byte> GetMemory(in ArraySegment<byte> value) => value;

        /// <summary>
        /// AsMemory removes the read-only restriction, so writes through the result change the
        /// caller's original buffer.
        /// </summary>
        public Memory<byte> GetMemory(in ReadOnlyMemory<byte> value) => MemoryMarshal.AsMemory(value);

        public Memory<byte> NonNull(in Memory<byte> value) => value;

        /// <summary>
        /// Null becomes the shared empty array, so callers never receive null.
        /// </summary>
        public byte[] NonNull(in byte[] value) => value ?? Array.Empty<byte>();

        public ArraySegment<byte> NonNull(in ArraySegment<byte> value) => value;

        public ReadOnlyMemory<byte> NonNull(in ReadOnlyMemory<byte> value) => value;
    }

    public static class ProtobufHelper
    {
        public static byte[] ToBytes(object message)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, message);
                // ToArray copies the whole stream regardless of its position, so the result holds
                // exactly this message.
                return stream.ToArray();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ToStream(object message, MemoryStream stream)
        {
            // Writes at the stream's current position and leaves the stream open for the caller.
            ProtoBuf.Serializer.Serialize(stream, message);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static object FromBytes(Type type, byte[] bytes, int index, int count)
				{
					// Only bytes index through index+count-1 are read; a range outside the array
					// throws from the span constructor.
					return FromBytes(type, new ReadOnlySpan<byte>(bytes, index, count), null);
				}

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static object FromBytes(object message, byte[] bytes, int index, int count)
				{
					// message must be non-null, because its runtime type selects the schema and
					// the decoded fields are merged into it.
					return FromBytes(message.GetType(), new ReadOnlySpan<byte>(bytes, index, count), message);
				}

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static object FromBytes(object message, ReadOnlySpan<byte> source)
				{
					return FromBytes(message.GetType(), source, message);
				}
				
				public static object FromBytes(Type type, ReadOnlySpan<byte> source, object message = null)
				{
					// A null message makes protobuf-net create a new instance; otherwise fields
					// are merged into the given one. Callers should use the returned object.
					message = RuntimeTypeModel.Default.Deserialize(type, source, message);
					return message;
        }

        public static object FromStream(Type type, MemoryStream stream)
        {
            // Reading starts at the stream's current position, not at its beginning.
            return RuntimeTypeModel.Default.Deserialize(type, stream, null);
        }

        public static object FromStream(object message, MemoryStream stream)
        {
            // Like the span overload, this merges into the existing instance, so fields the data
            // lacks keep their old values.
            message = RuntimeTypeModel.Default.Deserialize(message.GetType(), stream, message);
            return message;
        }
    }
}
