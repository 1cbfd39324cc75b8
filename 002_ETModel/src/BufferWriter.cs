/*
 * Serializes values into a growable byte stream (BufferStream), writing fixed-width integers
 * big-endian, floats as their bit patterns, strings and buffers with a length prefix, and integers
 * in a 7-bit variable-length form. Each thread gets one reusable instance through Current, which
 * empties it on every access, so a caller writes, then takes the bytes with ToArray or the Get*
 * methods before fetching Current again. Alloc methods reserve zeroed bytes that Fill methods
 * later overwrite in place by seeking, writing and seeking back. The explicit IBufferWriter<T>
 * implementations send integer types through the variable-length encoders, unlike the public
 * fixed-width WriteInt16/32/64, so the two paths produce different layouts.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;

namespace ETModel
{
	/// <summary>
	/// 无GC的Writer
	/// 通过Current来获取当前线程的唯一实例
	/// </summary>
	public class BufferWriter : IDisposable,
		IBufferWriter<bool>,
		IBufferWriter<char>,
		IBufferWriter<byte>,
		IBufferWriter<sbyte>,
		IBufferWriter<short>,
		IBufferWriter<ushort>,
		IBufferWriter<int>,
		IBufferWriter<uint>,
		IBufferWriter<long>,
		IBufferWriter<ulong>,
		IBufferWriter<float>,
		IBufferWriter<double>,
		IBufferWriter<decimal>,
		IBufferWriter<Fix64>,
		IBufferWriter<Float>,
		IBufferWriter<Float3>,
		IBufferWriter<Float4>,
		IBufferWriter<string>,
		IBufferWriter<DateTime>
	{
		/// <summary>
		/// 2 * 1024 * 1024 = 2,097,152 bytes, the starting capacity of instances created through
		/// Current.
		/// </summary>
		const int INITIAL_CAPACITY = 1024 * 1024 * 2;
		/// <summary>
		/// ThreadStatic gives each thread its own instance, so Current needs no locking, and the
		/// instance one thread sees is never the one another thread sees.
		/// </summary>
		[ThreadStatic]
		static BufferWriter s_Current;
		/// <summary>
		/// 获取当前线程的BufferWriter，自动清零
		/// </summary>
		public static BufferWriter Current
		{
			get
			{
				// The first access on a thread creates the writer; later accesses reuse it and set
				// its length to zero, which discards anything written earlier on this thread,
				// including bytes a caller has not yet copied out.
				if (s_Current == null)
				{
					s_Current = new BufferWriter();
				}
				else
				{
					s_Current.Reset();
				}
				return s_Current;
			}
		}
		BufferStream m_Stream;
		/// <summary>
		/// The current write position in bytes; setting it lets a caller overwrite earlier bytes,
		/// as the Fill methods do.
		/// </summary>
		public int Seek
		{
			get { return m_Stream.GetPosition(); }
			set { m_Stream.SetPosition(value); }
		}
		public int Length
		{
			get { return m_Stream.GetLength(); }
		}
		private BufferWriter()
		{
			m_Stream = new BufferStream(INITIAL_CAPACITY);
		}
		/// <summary>
		/// Wraps a caller-supplied array instead of the 2 MiB default; this instance is not the
		/// thread-shared one, so Current never resets it.
		/// </summary>
		public BufferWriter(byte[] buffer)
		{
			m_Stream = new BufferStream(buffer);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void Reset()
		{
			m_Stream.SetLength(0);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public byte[] ToArray()
		{
			return m_Stream.ToArray();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public Stream GetStream()
		{
			return m_Stream;
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public byte[] GetBuffer()
		{
			return m_Stream.GetBuffer();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ArraySegment<byte> GetArray()
		{
			return m_Stream.GetArray();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ReadOnlyMemory<byte> GetMemory()
		{
			return m_Stream.GetMemory();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ReadOnlySpan<byte> GetSpan()
		{
			return m_Stream.GetSpan();
		}
		#region Write
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Write(byte[] bytes, int offset, int length)
		{
			m_Stream.Write(bytes, offset, length);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteBool(bool value)
		{
			// A bool takes one byte: 1 for true, 0 for false.
			m_Stream.WriteByte((byte)(value ? 1 : 0));
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteChar(char value)
		{
			// A char is written as its UTF-16 code unit, two bytes, high byte first: 'A' (0x0041)
			// becomes 00 41.
			WriteUInt16(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteInt8(sbyte value)
		{
			m_Stream.WriteByte((byte)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteInt8(int value)
		{
			// The int overload checks the range before the cast, so values outside -128..127 throw
			// instead of being truncated; -1 is written as byte 0xFF.
			if (value > sbyte.MaxValue || value < sbyte.MinValue)
			{
				throw new ArgumentOutOfRangeException(nameof(value), $"{nameof(WriteInt8)} limit [{sbyte.MinValue},{sbyte.MaxValue}]");
			}
			m_Stream.WriteByte((byte)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteUInt8(byte value)
		{
			m_Stream.WriteByte(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteUInt8(int value)
		{
			// Values outside 0..255 throw rather than wrap; without the check, 256 would be
			// truncated to 0.
			if (value < byte.MinValue || value > byte.MaxValue)
			{
				throw new ArgumentOutOfRangeException(nameof(value), $"{nameof(WriteUInt8)} limit [{byte.MinValue},{byte.MaxValue}]");
			}
			m_Stream.WriteByte((byte)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteUInt8(uint value)
		{
			if (value > byte.MaxValue)
			{
				throw new ArgumentOutOfRangeException(nameof(value), $"{nameof(WriteUInt8)} limit [{byte.MinValue},{byte.MaxValue}]");
			}
			m_Stream.WriteByte((byte)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteInt16(short value)
		{
			// Big-endian, high byte first, so 0x1234 writes 12 34.
			m_Stream.WriteByte((byte)(value >> 8));
			m_Stream.WriteByte((byte)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteInt16(int value)
		{
			if (value > short.MaxValue || value < short.MinValue)
			{
				throw new ArgumentOutOfRangeException(nameof(value), $"{nameof(WriteInt16)} limit [{short.MinValue},{short.MaxValue}]");
			}
			WriteInt16((short)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteUInt16(ushort value)
		{
			m_Stream.WriteByte((byte)(value >> 8));
			m_Stream.WriteByte((byte)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteUInt16(int value)
		{
			if (value < ushort.MinValue || value > ushort.MaxValue)
			{
				throw new ArgumentOutOfRangeException(nameof(value), $"{nameof(WriteUInt16)} limit [{ushort.MinValue},{ushort.MaxValue}]");
			}
			WriteUInt16((ushort)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteUInt16(uint value)
		{
			if (value > ushort.MaxValue)
			{
				throw new ArgumentOutOfRangeException(nameof(value), $"{nameof(WriteUInt16)} limit [{ushort.MinValue},{ushort.MaxValue}]");
			}
			WriteUInt16((ushort)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteInt32(int value)
		{
			// Big-endian, most significant byte first: 0x01020304 writes 01 02 03 04. Negative
			// values write their two's-complement bytes, so -1 gives FF FF FF FF.
			m_Stream.WriteByte((byte)(value >> 24));
			m_Stream.WriteByte((byte)(value >> 16));
			m_Stream.WriteByte((byte)(value >> 8));
			m_Stream.WriteByte((byte)(value));
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteUInt32(uint value)
		{
			m_Stream.WriteByte((byte)(value >> 24));
			m_Stream.WriteByte((byte)(value >> 16));
			m_Stream.WriteByte((byte)(value >> 8));
			m_Stream.WriteByte((byte)(value));
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteInt64(long value)
		{
			// The same big-endian layout over eight bytes, from bits 56-63 down to bits 0-7.
			m_Stream.WriteByte((byte)(value >> 56));
			m_Stream.WriteByte((byte)(value >> 48));
			m_Stream.WriteByte((byte)(value >> 40));
			m_Stream.WriteByte((byte)(value >> 32));
			m_Stream.WriteByte((byte)(value >> 24));
			m_Stream.WriteByte((byte)(value >> 16));
			m_Stream.WriteByte((byte)(value >> 8));
			m_Stream.WriteByte((byte)(value));
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteUInt64(ulong value)
		{
			m_Stream.WriteByte((byte)(value >> 56));
			m_Stream.WriteByte((byte)(value >> 48));
			m_Stream.WriteByte((byte)(value >> 40));
			m_Stream.WriteByte((byte)(value >> 32));
			m_Stream.WriteByte((byte)(value >> 24));
			m_Stream.WriteByte((byte)(value >> 16));
			m_Stream.WriteByte((byte)(value >> 8));
			m_Stream.WriteByte((byte)(value));
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public unsafe void WriteFloat(float value)
		{
			// Reinterprets the float's IEEE 754 bits as an int without numeric conversion, then
			// writes them big-endian into the four-byte span that WriteSpan returns; 1.0f has bits
			// 0x3F800000 and writes 3F 80 00 00.
			int floatValue = *((int*)&value);
			BinaryPrimitives.WriteInt32BigEndian(m_Stream.WriteSpan(4), floatValue);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteDouble(double value)
		{
			// The same approach for 8-byte doubles, using DoubleToInt64Bits to get the bits.
			long doubleValue = BitConverter.DoubleToInt64Bits(value);
			BinaryPrimitives.WriteInt64BigEndian(m_Stream.WriteSpan(8), doubleValue);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteDecimal(decimal value)
		{
			// A decimal is stored as an 8-byte double, so it takes the same layout as WriteDouble
			// and keeps only double precision.
			WriteDouble((double)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteFixed64(Fix64 value)
		{
			// Writes the fixed-point value's raw internal_value as 8 big-endian bytes.
			WriteInt64(value.internal_value);
		}
		#region Mivetro
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteFixedFloat(Float value)
		{
			WriteInt64(value.internal_value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteFixedFloat3(Float3 value)
		{
			// Three components in x, y, z order, 24 bytes in all.
			WriteFixedFloat(value.x);
			WriteFixedFloat(value.y);
			WriteFixedFloat(value.z);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteFixedFloat4(Float4 value)
		{
			// Four components in x, y, z, w order, 32 bytes in all.
			WriteFixedFloat(value.x);
			WriteFixedFloat(value.y);
			WriteFixedFloat(value.z);
			WriteFixedFloat(value.w);
		}
		#endregion
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteString(string value)
		{
			// Null and empty both write a zero length but differ in the next byte: null writes 00
			// 00, while an empty string writes 00 01 through WriteBuffer, so a reader can tell
			// them apart.
			if (value == null) { WriteUInt8(0);WriteInt8(0);return; }//特殊处理使其可以读取null
			// UTF-8 bytes with a one-byte length prefix: "ab" writes 02 61 62. Text over 255 UTF-8
			// bytes throws in WriteBuffer.
			WriteBuffer(Encoding.UTF8.GetBytes(value));
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteString2(string value)
		{
			if (value == null) { WriteUInt16(0); WriteInt8(0); return; }//特殊处理使其可以读取null
			// The same scheme with a two-byte big-endian length, allowing up to 65535 bytes.
			WriteBuffer2(Encoding.UTF8.GetBytes(value));
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteString4(string value)
		{
			if (value == null) { WriteUInt32(0); WriteInt8(0); return; }//特殊处理使其可以读取null
			// The same scheme with a four-byte big-endian length.
			WriteBuffer4(Encoding.UTF8.GetBytes(value));
		}
		public void WriteBuffer(byte[] buffer)
		{
			//特殊处理使其可以读取null，使其在解压读取null的时候能对应长度
			if (buffer == null)
			{
				WriteUInt8(0); WriteInt8(0); return;
			}
			// The length has to fit the one-byte prefix.
			if (buffer.Length > byte.MaxValue)
			{
				throw new Exception($"the {nameof(buffer)} length can't exceed {byte.MaxValue}.");
			}
			// The prefix comes first, then the payload. A zero-length buffer gets placeholder byte
			// 1 instead of a payload, so it still differs from null's 00 00.
			WriteUInt8((uint)buffer.Length);
			if (buffer.Length > 0)
			{
				Write(buffer, 0, buffer.Length);
			}
			else
			{
				WriteInt8(1);//补齐一个占位符
			}
		}
		public void WriteBuffer2(byte[] buffer)
		{
			if (buffer == null) { WriteUInt16(0); WriteInt8(0); return; }//特殊处理使其可以读取null
			WriteBuffer2(buffer, 0, buffer.Length);
		}
		public void WriteBuffer2(byte[] buffer, int offset, int count)
		{
			if (buffer == null) { WriteUInt16(0); WriteInt8(0); return; }//特殊处理使其可以读取null
			// The method checks and writes count, not buffer.Length, so the prefix matches the
			// slice that is actually copied.
			if (count > ushort.MaxValue)
			{
				throw new Exception($"the {nameof(buffer)} length can't exceed {ushort.MaxValue}.");
			}
			WriteUInt16((uint)count);
			if (count > 0)
			{
				Write(buffer, offset, count);
			}
			else
			{
				WriteInt8(1);//补齐一个占位符
			}
		}
		public void WriteBuffer4(byte[] buffer, int offset, int count)
		{
			if (buffer == null) { WriteUInt32(0); WriteInt8(0); return; }//特殊处理使其可以读取null
			// No size check is made here; count is cast to uint and written as the four-byte
			// prefix.
			WriteUInt32((uint)count);
			if (count > 0)
			{
				Write(buffer, offset, count);
			}
			else
			{
				WriteInt8(1);//补齐一个占位符
			}
		}
		public void WriteBuffer4(byte[] buffer)
		{
			if (buffer == null) { WriteUInt32(0); WriteInt8(0); return; }//特殊处理使其可以读取null
			WriteBuffer4(buffer, 0, buffer.Length);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteVarLenInt32(int value)
		{
			// Casting to uint reinterprets negatives, so -1 becomes 0xFFFFFFFF and takes the
			// maximum of five bytes, while small non-negative values take one byte.
			WriteVarLenUInt32((uint)value);
		}
		public void WriteVarLenUInt32(uint value)
		{
			while (true)
			{
				// Each output byte carries 7 low bits. While more than 7 bits remain, the byte
				// gets high bit 0x80 set as a continuation flag. For 300 (0x12C) it writes AC 02:
				// first 0x2C|0x80, then 300>>7 = 2 as the final byte.
				if ((value & ~0x7FUL) == 0)  // ~0x7F means all the bits that we ignore in our byte. 
				{                            // So here we test if the remaining bytes to write are 0
					m_Stream.WriteByte((byte)value);
					return;
				}
				m_Stream.WriteByte((byte)(value & 0x7F | 0x80));
				value >>= 7;
			}
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void WriteVarLenInt64(long value)
		{
			// Negative longs likewise become large ulongs and take ten bytes.
			WriteVarLenUInt64((ulong)value);
		}
		public void WriteVarLenUInt64(ulong value)
		{
			while (true)
			{
				if ((value & ~0x7FUL) == 0)  // ~0x7F means all the bits that we ignore in our byte. 
				{                            // So here we test if the remaining bytes to write are 0
					m_Stream.WriteByte((byte)value);
					return;
				}
				m_Stream.WriteByte((byte)(value & 0x7FUL | 0x80UL));
				value >>= 7;
			}
		}
		public void WriteVarLenString(string value)
		{
			// Null goes to WriteVarLenBuffer, which writes length 0 and then byte 0; empty text
			// writes length 0 and then byte 1.
			if (value == null) { WriteVarLenBuffer(null); return; }//特殊处理使其可以读取null
			WriteVarLenBuffer(Encoding.UTF8.GetBytes(value));
		}
		public void WriteVarLenBuffer(byte[] buffer)
		{
			//特殊处理使其可以读取null，使其在解压读取null的时候能对应长度
			if (buffer == null)
			{
				WriteVarLenUInt32(0); WriteInt8(0); return;
			}
			// A varint prefix puts no upper limit on the size, and lengths below 128 cost one
			// byte.
			WriteVarLenUInt32((uint)buffer.Length);
			if (buffer.Length > 0)
			{
				Write(buffer, 0, buffer.Length);
			}
			else
			{
				WriteInt8(1);//补齐一个占位符
			}
		}
		#endregion

		#region Alloc
		public void AllocInt8(int num = 1)
		{
			// Writes num zero bytes; a num of 0 or less writes nothing. Note Seek before the call
			// to know where to Fill later.
			while (--num >= 0)
			{
				m_Stream.WriteByte(0);
			}
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void AllocInt16()
		{
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void AllocInt32()
		{
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void AllocInt64()
		{
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
			m_Stream.WriteByte(0);
		}
		#endregion

		#region Fill
		/// <summary>
		/// Each Fill method saves the position, writes at the given offset with the matching Write
		/// method (including its range check), then restores the position so appending resumes
		/// where it left off. Paired with an Alloc call of the same width, this lets a size or
		/// count be written after the data it describes.
		/// </summary>
		public void FillInt8(int position, int value)
		{
			int curPos = m_Stream.GetPosition();
			m_Stream.SetPosition(position);
			WriteInt8(value);
			m_Stream.SetPosition(curPos);
		}
		public void FillUInt8(int position, int value)
		{
			int curPos = m_Stream.GetPosition();
			m_Stream.SetPosition(position);
			WriteUInt8(value);
			m_Stream.SetPosition(curPos);
		}
		public void FillInt16(int position, int value)
		{
			int curPos = m_Stream.GetPosition();
			m_Stream.SetPosition(position);
			WriteInt16(value);
			m_Stream.SetPosition(curPos);
		}
		public void FillUInt16(int position, uint value)
		{
			int curPos = m_Stream.GetPosition();
			m_Stream.SetPosition(position);
			WriteUInt16(value);
			m_Stream.SetPosition(curPos);
		}
		public void FillInt32(int position, int value)
		{
			int curPos = m_Stream.GetPosition();
			m_Stream.SetPosition(position);
			WriteInt32(value);
			m_Stream.SetPosition(curPos);
		}
		public void FillUInt32(int position, uint value)
		{
			int curPos = m_Stream.GetPosition();
			m_Stream.SetPosition(position);
			WriteUInt32(value);
			m_Stream.SetPosition(curPos);
		}
		public void FillInt64(int position, long value)
		{
			int curPos = m_Stream.GetPosition();
			m_Stream.SetPosition(position);
			WriteInt64(value);
			m_Stream.SetPosition(curPos);
		}
		public void FillUInt64(int position, ulong value)
		{
			int curPos = m_Stream.GetPosition();
			m_Stream.SetPosition(position);
			WriteUInt64(value);
			m_Stream.SetPosition(curPos);
		}
		#endregion

		public void Dispose()
		{
			// After Dispose the stream reference is null, so any later write on this instance
			// throws.
			m_Stream?.Dispose();
			m_Stream = null;
		}

		#region IBufferWriter
		#region Normal
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<bool>.WriteValue(bool value)
		{
			// The explicit implementations for bool, byte, sbyte and char repeat the public
			// one-byte and two-byte layouts.
			m_Stream.WriteByte((byte)(value ? 1 : 0));
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<byte>.WriteValue(byte value)
		{
			m_Stream.WriteByte(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<sbyte>.WriteValue(sbyte value)
		{
			m_Stream.WriteByte((byte)value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<char>.WriteValue(char value)
		{
			WriteUInt16(value);
		}
		#endregion
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<short>.WriteValue(short value)
		{
			// Interface writes of short, ushort, int, uint, long and ulong use the varint encoding
			// rather than fixed width. A short of -1 is sign-extended to int -1 and takes five
			// bytes, while 5 takes one.
			WriteVarLenInt32(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<ushort>.WriteValue(ushort value)
		{
			WriteVarLenUInt32(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<int>.WriteValue(int value)
		{
			WriteVarLenInt32(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<uint>.WriteValue(uint value)
		{
			WriteVarLenUInt32(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<long>.WriteValue(long value)
		{
			WriteVarLenInt64(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<ulong>.WriteValue(ulong value)
		{
			WriteVarLenUInt64(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<float>.WriteValue(float value)
		{
			// Floating-point and fixed-point types stay fixed width through the interface.
			WriteFloat(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<double>.WriteValue(double value)
		{
			WriteDouble(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<decimal>.WriteValue(decimal value)
		{
			WriteDecimal(value);
		}
		#region Mivetro
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<Fix64>.WriteValue(Fix64 value)
		{
			WriteFixed64(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<Float>.WriteValue(Float value)
		{
			WriteFixedFloat(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<Float3>.WriteValue(Float3 value)
		{
			WriteFixedFloat3(value);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<Float4>.WriteValue(Float4 value)
		{
			WriteFixedFloat4(value);
		}
		#endregion
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		void IBufferWriter<string>.WriteValue(string value)
		{
			// Interface strings use the varint-length form, not WriteString's one-byte prefix.
			WriteVarLenString(value);
		}
		void IBufferWriter<DateTime>.WriteValue(DateTime value)
		{
			// Ticks stay below 2^62, which leaves the top two bits free for Kind: Utc (1) sets bit
			// 62, Local (2) sets bit 63, and Unspecified leaves both clear. The result is written
			// as 8 big-endian bytes.
			ulong data = (ulong)value.Ticks;
			DateTimeKind kind = value.Kind;
			if (kind != DateTimeKind.Unspecified)
				data |= ((ulong)kind << 62);//2的62欧是0100 0000 * 8 0 0 0 0 0 0 0
			WriteUInt64(data);
		}
		#endregion
	}
}
