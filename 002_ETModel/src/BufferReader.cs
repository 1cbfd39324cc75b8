/*
 * Decodes values from a byte buffer held in a BufferStream. Fixed-width integers are read
 * big-endian, most significant byte first, and the VarLen methods decode 7-bit groups, least
 * significant group first. Strings and byte arrays are read behind a length header, and a zero
 * length is followed by one extra byte that tells empty from null. The generic IBufferReader
 * implementations map each type to one of these methods, and integer types go through the VarLen
 * path there. A reader comes either from a constructor that owns its stream, or from the
 * per-thread shared instance that GetInstance points at a new buffer on each call.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Runtime.CompilerServices;

namespace ETModel
{
    public class BufferReader : IDisposable, IBufferReader<bool>, IBufferReader<char>, IBufferReader<byte>, IBufferReader<sbyte>, IBufferReader<short>, IBufferReader<ushort>, IBufferReader<int>, IBufferReader<uint>,
            IBufferReader<long>, IBufferReader<ulong>, IBufferReader<float>, IBufferReader<double>, IBufferReader<decimal>, IBufferReader<Fix64>, IBufferReader<Float>, IBufferReader<Float3>, IBufferReader<Float4>,
            IBufferReader<string>, IBufferReader<DateTime>
    {
        #region Pool

        /// <summary>
        /// Every read and position change goes through this stream. For a non-reusable reader it is
        /// set to null by Dispose.
        /// </summary>
        private BufferStream m_Stream;
        /// <summary>
        /// True only for the per-thread shared instance. It decides whether Dispose keeps the
        /// stream reference.
        /// </summary>
        private readonly bool m_Reusable; // 是否可重用

        /// <summary>
        /// Each thread lazily gets its own shared reader, so threads never share one. Code on the
        /// same thread that still holds the reader sees its buffer change on the next GetInstance
        /// call.
        /// </summary>
        [ThreadStatic]
        private static BufferReader s_Current;

        /// <summary>
        /// 可复用的Reader对象
        /// </summary>
        public static BufferReader Current => s_Current ?? (s_Current = new BufferReader());

        /// <summary>
        /// Points the thread's shared reader at the whole buffer and returns it. A reader taken
        /// from an earlier call on this thread is the same object and now reads this buffer.
        /// </summary>
        public static BufferReader GetInstance(byte[] buffer)
        {
            var pack = Current;
            pack.m_Stream.SetBuffer(buffer, 0, buffer.Length);
            return pack;
        }

        /// <summary>
        /// Same as above, but limited to length bytes starting at offset.
        /// </summary>
        public static BufferReader GetInstance(byte[] buffer, int offset, int length)
        {
            var pack = Current;
            pack.m_Stream.SetBuffer(buffer, offset, length);
            return pack;
        }

        #endregion

        /// <summary>
        /// Used only for the shared instance. It starts over an empty array until GetInstance
        /// supplies a real buffer.
        /// </summary>
        private BufferReader()
        {
            this.m_Reusable = true;
            this.m_Stream = new BufferStream(Array.Empty<byte>());
        }

        public BufferReader(byte[] buffer) : this(buffer, 0, buffer.Length) { }

        public BufferReader(byte[] buffer, int offset, int length)
        {
            this.m_Reusable = false;
            this.m_Stream = new BufferStream(buffer, offset, length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ReadOnlyMemory<byte> ReadMemory(int length)
        {
            return this.m_Stream.ReadMemory(length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ReadOnlySpan<byte> ReadSpan(int length)
        {
            return this.m_Stream.ReadSpan(length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Stream GetStream()
        {
            return this.m_Stream;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public byte[] GetBuffer()
        {
            return this.m_Stream.GetBuffer();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ArraySegment<byte> GetArray()
        {
            return this.m_Stream.GetArray();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ReadOnlyMemory<byte> GetMemory()
        {
            return this.m_Stream.GetMemory();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ReadOnlySpan<byte> GetSpan()
        {
            return this.m_Stream.GetSpan();
        }

        public int Length => this.m_Stream.GetLength();

        /// <summary>
        /// Gets or sets the current read position within the stream.
        /// </summary>
        public int Seek
        {
            get => this.m_Stream.GetPosition();
            set => this.m_Stream.SetPosition(value);
        }

        #region Read

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool ReadBool()
        {
            return this.m_Stream.ReadByte() != 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int ReadInt8()
        {
            // The sbyte cast sign-extends the byte: 0xFF gives -1, while ReadUInt8 gives 255 for
            // the same byte.
            return (sbyte)this.m_Stream.ReadByte();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int ReadUInt8()
        {
            return this.m_Stream.ReadByte();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int ReadInt16()
        {
            // Big-endian. Only the high byte is sign-extended, so bytes 0xFF 0x38 give -256 | 56 =
            // -200.
            return (sbyte)this.m_Stream.ReadByte() << 8 | this.m_Stream.ReadByte();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int ReadUInt16()
        {
            return this.m_Stream.ReadByte() << 8 | this.m_Stream.ReadByte();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public char ReadChar()
        {
            return (char)this.ReadUInt16();
        }

        public int ReadInt32()
        {
            // Four bytes, high first, with the first one sign-extended. For example, 0x00 0x00
            // 0x01 0x2C gives 300.
            return (sbyte)this.m_Stream.ReadByte() << 24 | this.m_Stream.ReadByte() << 16 | this.m_Stream.ReadByte() << 8 |
                   this.m_Stream.ReadByte();
        }

        public uint ReadUInt32()
        {
            return (uint)(this.m_Stream.ReadByte() << 24 | this.m_Stream.ReadByte() << 16 | this.m_Stream.ReadByte() << 8 | this.m_Stream.ReadByte());
        }

        public long ReadInt64()
        {
            // Each byte is widened to long before shifting so the shifts past 31 keep their bits.
            // Only the first byte is sign-extended.
            return (long)(sbyte)this.m_Stream.ReadByte() << 56 | (long)this.m_Stream.ReadByte() << 48 | (long)this.m_Stream.ReadByte() << 40 | (long)this.m_Stream.ReadByte() << 32 |
                (long)this.m_Stream.ReadByte() << 24 | (long)this.m_Stream.ReadByte() << 16 | (long)this.m_Stream.ReadByte() << 8 | (long)this.m_Stream.ReadByte();
        }

        public ulong ReadUInt64()
        {
            // The high four bytes are shifted as ulong. The low four are combined as int and cast
            // to uint, so the byte at bit 31 does not sign-extend into the upper half.
            return (ulong)this.m_Stream.ReadByte() << 56 | (ulong)this.m_Stream.ReadByte() << 48 | (ulong)this.m_Stream.ReadByte() << 40 | (ulong)this.m_Stream.ReadByte() << 32 |
                (uint)(this.m_Stream.ReadByte() << 24 | this.m_Stream.ReadByte() << 16 | this.m_Stream.ReadByte() << 8 | this.m_Stream.ReadByte());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Float ReadFixedFloat()
        {
            return Float.New(this.ReadInt64());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Float3 ReadFixedFloat3()
        {
            // C# evaluates arguments left to right, so the first eight bytes read become the first
            // argument.
            return Float3.New(this.ReadInt64(), this.ReadInt64(), this.ReadInt64());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Float4 ReadFixedFloat4()
        {
            return Float4.New(this.ReadInt64(), this.ReadInt64(), this.ReadInt64(), this.ReadInt64());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Fix64 ReadFixed64()
        {
            return Fix64.New(this.ReadInt64());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe float ReadFloat()
        {
            // Reads 4 bytes big-endian as an int, then reinterprets those same bits as a float.
            var value = BinaryPrimitives.ReadInt32BigEndian(this.m_Stream.ReadSpan(4));
            return *(float*)&value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public decimal ReadDecimal()
        {
            // The value is stored on the wire as an 8-byte double and converted to decimal after
            // reading.
            return Convert.ToDecimal(this.ReadDouble());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double ReadDouble()
        {
            // Eight big-endian bytes reinterpreted as the bits of a double.
            return BitConverter.Int64BitsToDouble(BinaryPrimitives.ReadInt64BigEndian(this.m_Stream.ReadSpan(8)));
        }

        // proto3 不支持 nil
        public string ReadString()
        {
            // A one-byte length header limits these strings to 255 units. A zero header is
            // followed by a flag byte: 1 means empty, any other value means null.
            var head = this.ReadUInt8();
            if (head == 0)
            {
                if (this.ReadInt8() == 1)
                {
                    return string.Empty;
                }
                return null;
            }
            return this.m_Stream.ReadString(head);
        }

        public string ReadString2()
        {
            // Same layout as ReadString, but with a two-byte big-endian header, so up to 65535.
            var head = this.ReadUInt16();
            if (head == 0)
            {
                if (this.ReadInt8() == 1)
                {
                    return string.Empty;
                }
                return null;
            }
            return this.m_Stream.ReadString(head);
        }

        public string ReadString4()
        {
            // Same layout with a four-byte header. The uint is cast to int before being used as
            // the length.
            var head = (int)this.ReadUInt32();
            if (head == 0)
            {
                if (this.ReadInt8() == 1)
                {
                    return string.Empty;
                }
                return null;
            }
            return this.m_Stream.ReadString(head);
        }

        public byte[] ReadBuffer()
        {
            // Same header and empty/null flag as ReadString, but returns raw bytes. An empty
            // result is the shared empty array, not a new one.
            var head = this.ReadUInt8();
            if (head == 0)
            {
                if (this.ReadInt8() == 1)
                {
                    return Array.Empty<byte>();
                }
                return null;
            }
            return this.m_Stream.ReadBytes(head);
        }

        public byte[] ReadBuffer2()
        {
            var head = this.ReadUInt16();
            if (head == 0)
            {
                if (this.ReadInt8() == 1)
                {
                    return Array.Empty<byte>();
                }
                return null;
            }
            return this.m_Stream.ReadBytes(head);
        }

        public byte[] ReadBuffer4()
        {
            var head = (int)this.ReadUInt32();
            if (head == 0)
            {
                if (this.ReadInt8() == 1)
                {
                    return Array.Empty<byte>();
                }
                return null;
            }
            return this.m_Stream.ReadBytes(head);
        }

        #endregion

        #region VarLen

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int ReadVarLenInt32()
        {
            // There is no zigzag decoding. The cast reinterprets the bits, so -1 must arrive as
            // the full five-byte encoding of 0xFFFFFFFF.
            return (int)this.ReadVarLenUInt32();
        }

        public uint ReadVarLenUInt32()
        {
            var shift = 0;
            var ret = 0u;
            // Each byte adds its low 7 bits at the current shift, and a clear top bit ends the
            // value. For example, 0xAC 0x02 gives 0x2C | 2 << 7 = 300. The shifts 0, 7, 14, 21 and
            // 28 allow at most five bytes before the exception.
            while (shift < 32)
            {
                var b = (byte)this.m_Stream.ReadByte();
                ret |= (b & 0x7Fu) << shift;
                if ((b & 0x80u) == 0)
                {
                    return ret;
                }
                shift += 7;
            }
            throw new Exception("ReadVarLenUInt32 fail");
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long ReadVarLenInt64()
        {
            return (long)this.ReadVarLenUInt64();
        }

        public ulong ReadVarLenUInt64()
        {
            var shift = 0;
            var ret = 0UL;
            // Same scheme as the 32-bit version. The shift runs 0 to 63 in steps of 7, so at most
            // ten bytes are read before the exception.
            while (shift < 64)
            {
                var b = this.m_Stream.ReadByte();
                ret |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    return ret;
                }
                shift += 7;
            }
            throw new Exception("ReadVarLenUInt64 fail");
        }

        // proto3 不支持 nil
        public string ReadVarLenString()
        {
            // The length is a VarLen header instead of a fixed-width one. A zero length still
            // reads the extra empty/null flag byte.
            var head = (int)this.ReadVarLenUInt32();
            if (head == 0)
            {
                if (this.ReadInt8() == 1)
                {
                    return string.Empty;
                }
                return null;
            }
            return this.m_Stream.ReadString(head);
        }

        /// <summary>
        /// Reads exactly length units with no header and no empty/null flag.
        /// </summary>
        public string ReadString(int length)
        {
            return this.m_Stream.ReadString(length);
        }

        public byte[] ReadVarLenBuffer()
        {
            var head = (int)this.ReadVarLenUInt32();
            if (head == 0)
            {
                if (this.ReadInt8() == 1)
                {
                    return Array.Empty<byte>();
                }
                return null;
            }
            return this.m_Stream.ReadBytes(head);
        }

        #endregion

        public void Dispose()
        {
            // The shared instance disposes its stream but keeps the reference. An owning reader
            // also drops the stream, so later reads on it fail on the null field.
            if (this.m_Reusable)
            {
                this.m_Stream.Dispose();
            }
            else
            {
                this.m_Stream?.Dispose();
                this.m_Stream = null;
            }
        }

        #region 自定义类型支持

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        bool IBufferReader<bool>.ReadValue()
        {
            return this.ReadBool();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        char IBufferReader<char>.ReadValue()
        {
            return this.ReadChar();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        byte IBufferReader<byte>.ReadValue()
        {
            // The signed read followed by a cast to byte yields the same bits as an unsigned read,
            // for example -1 becomes 255.
            return (byte)this.ReadInt8();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        sbyte IBufferReader<sbyte>.ReadValue()
        {
            return (sbyte)this.ReadUInt8();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        short IBufferReader<short>.ReadValue()
        {
            // Through this interface, every integer type from short up uses the VarLen encoding,
            // not the fixed-width big-endian readers. Values are truncated to the target width by
            // the cast.
            return (short)this.ReadVarLenInt32();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        ushort IBufferReader<ushort>.ReadValue()
        {
            return (ushort)this.ReadVarLenUInt32();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        int IBufferReader<int>.ReadValue()
        {
            return this.ReadVarLenInt32();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        uint IBufferReader<uint>.ReadValue()
        {
            return this.ReadVarLenUInt32();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        long IBufferReader<long>.ReadValue()
        {
            return this.ReadVarLenInt64();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        ulong IBufferReader<ulong>.ReadValue()
        {
            return this.ReadVarLenUInt64();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        float IBufferReader<float>.ReadValue()
        {
            return this.ReadFloat();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        double IBufferReader<double>.ReadValue()
        {
            return this.ReadDouble();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        decimal IBufferReader<decimal>.ReadValue()
        {
            return this.ReadDecimal();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        Fix64 IBufferReader<Fix64>.ReadValue()
        {
            return this.ReadFixed64();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        Float IBufferReader<Float>.ReadValue()
        {
            return this.ReadFixedFloat();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        Float3 IBufferReader<Float3>.ReadValue()
        {
            return this.ReadFixedFloat3();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        Float4 IBufferReader<Float4>.ReadValue()
        {
            return this.ReadFixedFloat4();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        string IBufferReader<string>.ReadValue()
        {
            // Strings read through this interface use the VarLen length header.
            return this.ReadVarLenString();
        }

        DateTime IBufferReader<DateTime>.ReadValue()
        {
            // Reads a fixed-width 64-bit value. The low 62 bits hold the ticks and the top 2 bits
            // hold the DateTimeKind, so a top-bits value of 1 yields Utc.
            var macTime = this.ReadUInt64();
            var ticks = (long)macTime & 0x3FFFFFFFFFFFFFFF;
            var kind = (DateTimeKind)(macTime >> 62);
            return new DateTime(ticks, (DateTimeKind)kind);
        }

        #endregion
    }
}
