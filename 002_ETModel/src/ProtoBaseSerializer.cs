/*
 * Wraps protobuf-net's ProtoWriter.State and ProtoReader.State with typed helpers for hand-written
 * message serializers. Each write helper compares the value with a default and writes nothing when
 * they match, so default fields take no bytes on the wire; otherwise it writes a field header for
 * the chosen wire type, then the value. The read helpers each read one value from the reader's
 * current field, leaving tag dispatch to the caller. Nested messages and collections go through
 * protobuf-net's message and RepeatedSerializer machinery. The class has no fields, so one
 * instance can serve any number of calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoBuf;
using ProtoBuf.Serializers;

namespace ETModel
{
    public class ProtoBaseSerializer
    {
        /// <summary>
        /// Reports message-category serialization under the length-prefixed String wire type as
        /// this serializer's features.
        /// </summary>
        public SerializerFeatures Features => SerializerFeatures.CategoryMessage | SerializerFeatures.WireTypeString;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteInt32Varint(ref ProtoWriter.State state, int tag, int value, int @default = 0)
        {
            // Skipping the default only round-trips if the reading side starts the field at the
            // same default. With default 0, WriteInt32Varint(ref s, 1, 0) writes nothing, while
            // WriteInt32Varint(ref s, 1, 5) writes tag 1 and then 5.
            if (value != @default)
            {
                state.WriteInt32Varint(tag, value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteBoolean(ref ProtoWriter.State state, int tag, bool value, bool @default = false)
        {
            if (value != @default)
            {
                // Booleans go out as varint 1 or 0; with the default false, only true is ever
                // written.
                state.WriteInt32Varint(tag, value ? 1 : 0);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteSingle(ref ProtoWriter.State state, int tag, float value, float @default = 0f)
        {
            // Float comparison matters here: -0f equals 0f and is skipped, so its sign is lost,
            // while NaN never equals anything and is always written.
            if (value != @default)
            {
                // The header must come first, because the following WriteSingle writes the four
                // raw bytes that the Fixed32 wire type announces.
                state.WriteFieldHeader(tag, WireType.Fixed32);
                state.WriteSingle(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteDouble(ref ProtoWriter.State state, int tag, double value, double @default = 0d)
        {
            if (value != @default)
            {
                // Same pattern for doubles, eight bytes under Fixed64; -0d and NaN behave as in
                // WriteSingle.
                state.WriteFieldHeader(tag, WireType.Fixed64);
                state.WriteDouble(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteSInt32(ref ProtoWriter.State sate, int tag, int value, int @default = 0)
        {
            if (value != @default)
            {
                // The SignedVarint header makes the following WriteInt32 zigzag-encode, so small
                // negatives stay short: -1 is written as 1 and 1 as 2.
                sate.WriteFieldHeader(tag, WireType.SignedVarint);
                sate.WriteInt32(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteSInt64(ref ProtoWriter.State state, int tag, long value, long @default = 0L)
        {
            if (value != @default)
            {
                // 64-bit counterpart of WriteSInt32, zigzag-encoded under the SignedVarint header.
                state.WriteFieldHeader(tag, WireType.SignedVarint);
                state.WriteInt64(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteInt32(ref ProtoWriter.State sate, int tag, int value, int @default = 0)
        {
            if (value != @default)
            {
                // Under a plain Varint header, a negative int is sign-extended to 64 bits and
                // takes ten bytes, unlike the zigzag form written by WriteSInt32.
                sate.WriteFieldHeader(tag, WireType.Varint);
                sate.WriteInt32(value);
            }
        }

        /// <summary>
        /// Overload for uint values, written as an unsigned varint with no sign extension.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteInt32(ref ProtoWriter.State state, int tag, uint value, uint @default = 0u)
        {
            if (value != @default)
            {
                state.WriteFieldHeader(tag, WireType.Varint);
                state.WriteUInt32(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteInt64(ref ProtoWriter.State state, int tag, long value, long @default = 0L)
        {
            if (value != @default)
            {
                state.WriteFieldHeader(tag, WireType.Varint);
                state.WriteInt64(value);
            }
        }

        /// <summary>
        /// Unsigned 64-bit overload, written as an unsigned varint.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteInt64(ref ProtoWriter.State state, int tag, ulong value, ulong @default = 0UL)
        {
            if (value != @default)
            {
                state.WriteFieldHeader(tag, WireType.Varint);
                state.WriteUInt64(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteFixed32(ref ProtoWriter.State state, int tag, int value, int @default = 0)
        {
            if (value != @default)
            {
                // Fixed32 always takes four bytes whatever the magnitude, so negative ints cost no
                // more than positive ones.
                state.WriteFieldHeader(tag, WireType.Fixed32);
                state.WriteInt32(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteFixed32(ref ProtoWriter.State state, int tag, uint value, uint @default = 0u)
        {
            if (value != @default)
            {
                state.WriteFieldHeader(tag, WireType.Fixed32);
                state.WriteUInt32(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteFixed64(ref ProtoWriter.State state, int tag, long value, long @default = 0L)
        {
            if (value != @default)
            {
                // Fixed64 always takes eight bytes for the long.
                state.WriteFieldHeader(tag, WireType.Fixed64);
                state.WriteInt64(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteFixed64(ref ProtoWriter.State state, int tag, ulong value, ulong @default = 0UL)
        {
            if (value != @default)
            {
                state.WriteFieldHeader(tag, WireType.Fixed64);
                state.WriteUInt64(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteString(ref ProtoWriter.State state, int tag, string value, string @default = "")
        {
            // String != compares contents, so only an empty string matches the default and is
            // skipped; any other text, even a single space, is written.
            if (value != @default)
            {
                state.WriteString(tag, value, null);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteBytes(ref ProtoWriter.State state, int tag, byte[] value)
        {
            // Null and zero-length arrays are both treated as the default and skipped.
            if (value != null && value.Length != 0)
            {
                state.WriteFieldHeader(tag, WireType.String);
                state.WriteBytes(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteBytes(ref ProtoWriter.State state, int tag, ArraySegment<byte> value)
        {
            // The segment is skipped when its Count is zero, whatever its underlying array holds.
            if (value.Count > 0)
            {
                state.WriteFieldHeader(tag, WireType.String);
                state.WriteBytes(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void WriteBytes(ref ProtoWriter.State state, int tag, Memory<byte> value)
        {
            // Empty memory, including default(Memory<byte>), has Length 0 and is skipped.
            if (value.Length > 0)
            {
                state.WriteFieldHeader(tag, WireType.String);
                state.WriteBytes(value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Write<T>(ref ProtoWriter.State state, int tag, T value)
        {
            // Null references are skipped. For a value-type T this check is always true, so a
            // struct is written even when it holds only defaults.
            if (value != null)
            {
                // Writes the nested message under the tag with default serializer features.
                state.WriteMessage<T>(tag, default, value, null);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Write<T>(ref ProtoWriter.State state, int tag, T[] values)
        {
            // Only a null array is skipped here; an empty array still reaches WriteRepeated.
            if (values != null)
            {
                RepeatedSerializer.CreateVector<T>().WriteRepeated(ref state, tag, default, values, null);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Write<T>(ref ProtoWriter.State state, int tag, List<T> values)
        {
            if (values != null)
            {
                // Same as the array overload, using protobuf-net's list serializer.
                RepeatedSerializer.CreateList<T>().WriteRepeated(ref state, tag, default, values, null);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool ReadBoolean(ref ProtoReader.State state)
        {
            return state.ReadBoolean();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public byte ReadByte(ref ProtoReader.State state)
        {
            return state.ReadByte();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sbyte ReadSByte(ref ProtoReader.State state)
        {
            return state.ReadSByte();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public short ReadInt16(ref ProtoReader.State state)
        {
            return state.ReadInt16();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ushort ReadUInt16(ref ProtoReader.State state)
        {
            return state.ReadUInt16();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int ReadInt32(ref ProtoReader.State state)
        {
            return state.ReadInt32();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint ReadUInt32(ref ProtoReader.State state)
        {
            return state.ReadUInt32();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long ReadInt64(ref ProtoReader.State state)
        {
            return state.ReadInt64();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ulong ReadUInt64(ref ProtoReader.State state)
        {
            return state.ReadUInt64();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public float ReadSingle(ref ProtoReader.State state)
        {
            return state.ReadSingle();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double ReadDouble(ref ProtoReader.State state)
        {
            return state.ReadDouble();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public char ReadChar(ref ProtoReader.State state)
        {
            // The char travels as an int32 varint and is narrowed by a cast, so 65 reads back as
            // 'A'.
            return (char)state.ReadInt32();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string ReadString(ref ProtoReader.State state)
        {
            return state.ReadString(null);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public byte[] ReadBytes(ref ProtoReader.State state, byte[] value)
        {
            // Hands the existing array and ByteMemoryConverter to AppendBytes, which uses the
            // converter to size the storage. Callers keep the returned array, not the one they
            // passed in.
            return state.AppendBytes<byte[]>(value, ByteMemoryConverter.Instance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ArraySegment<byte> ReadBytes(ref ProtoReader.State state, ArraySegment<byte> value)
        {
            return state.AppendBytes<ArraySegment<byte>>(value, ByteMemoryConverter.Instance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Memory<byte> ReadBytes(ref ProtoReader.State state, Memory<byte> value)
        {
            return state.AppendBytes<Memory<byte>>(value, ByteMemoryConverter.Instance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T Read<T>(ref ProtoReader.State state, T value)
        {
            // Passes value as the instance to read the nested message into.
            return state.ReadMessage<T>(value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T[] Read<T>(ref ProtoReader.State state, T[] values)
        {
            RepeatedSerializer<T[], T> serializer = RepeatedSerializer.CreateVector<T>();
            // Reads the repeated field with OptionPackedDisabled as its features, starting from
            // the existing array. The result must replace the caller's array, because an array
            // cannot grow in place.
            SerializerFeatures features = SerializerFeatures.OptionPackedDisabled;
            return serializer.ReadRepeated(ref state, features, values, null);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<T> Read<T>(ref ProtoReader.State state, List<T> values)
        {
            RepeatedSerializer<List<T>, T> serializer = RepeatedSerializer.CreateList<T>();
            // List counterpart of the array read, starting from the given list.
            SerializerFeatures features = SerializerFeatures.OptionPackedDisabled;
            return serializer.ReadRepeated(ref state, features, values, null);
        }
    }
}
