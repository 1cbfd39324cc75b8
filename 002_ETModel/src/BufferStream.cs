using System;
using System.IO;
using System.Text;

namespace ETModel
{
	/// <summary>
	/// A stream over a slice of an array, for BufferReader and BufferWriter. Positions count from
	/// the start of the slice. Writing past the end of the array moves the data to a larger one,
	/// so GetBuffer may return another array than the one given.
	/// </summary>
	public class BufferStream: Stream
	{
		private byte[] m_Buffer;

		/// <summary>
		/// Where the slice starts in the array.
		/// </summary>
		private int m_Origin;

		private int m_Length;

		private int m_Position;

		public BufferStream(int capacity): this(new byte[capacity], 0, 0)
		{
		}

		/// <summary>
		/// The whole array is the content.
		/// </summary>
		public BufferStream(byte[] buffer): this(buffer, 0, buffer.Length)
		{
		}

		public BufferStream(byte[] buffer, int offset, int length)
		{
			this.SetBuffer(buffer, offset, length);
		}

		/// <summary>
		/// Takes another slice as the content and starts at its beginning.
		/// </summary>
		public void SetBuffer(byte[] buffer, int offset, int length)
		{
			this.m_Buffer = buffer;
			this.m_Origin = offset;
			this.m_Length = length;
			this.m_Position = 0;
		}

		public byte[] GetBuffer()
		{
			return this.m_Buffer;
		}

		public ArraySegment<byte> GetArray()
		{
			return new ArraySegment<byte>(this.m_Buffer, this.m_Origin, this.m_Length);
		}

		public ReadOnlyMemory<byte> GetMemory()
		{
			return new ReadOnlyMemory<byte>(this.m_Buffer, this.m_Origin, this.m_Length);
		}

		public ReadOnlySpan<byte> GetSpan()
		{
			return new ReadOnlySpan<byte>(this.m_Buffer, this.m_Origin, this.m_Length);
		}

		public int GetLength()
		{
			return this.m_Length;
		}

		public int GetPosition()
		{
			return this.m_Position;
		}

		public void SetPosition(int position)
		{
			this.m_Position = position;
		}

		public byte[] ToArray()
		{
			return this.GetSpan().ToArray();
		}

		/// <summary>
		/// -1 at the end, as Stream.ReadByte.
		/// </summary>
		public override int ReadByte()
		{
			if (this.m_Position >= this.m_Length)
			{
				return -1;
			}
			return this.m_Buffer[this.m_Origin + this.m_Position++];
		}

		/// <summary>
		/// The next bytes, in place; throws if fewer are left.
		/// </summary>
		public ReadOnlySpan<byte> ReadSpan(int length)
		{
			return this.Take(length).Span;
		}

		public ReadOnlyMemory<byte> ReadMemory(int length)
		{
			return this.Take(length);
		}

		public byte[] ReadBytes(int length)
		{
			return this.Take(length).ToArray();
		}

		/// <summary>
		/// The next bytes as UTF-8.
		/// </summary>
		public string ReadString(int length)
		{
			return Encoding.UTF8.GetString(this.Take(length).Span);
		}

		private ReadOnlyMemory<byte> Take(int length)
		{
			if (length < 0 || this.m_Position + length > this.m_Length)
			{
				throw new EndOfStreamException($"read {length} bytes at {this.m_Position} of {this.m_Length}");
			}
			ReadOnlyMemory<byte> memory = new ReadOnlyMemory<byte>(this.m_Buffer, this.m_Origin + this.m_Position, length);
			this.m_Position += length;
			return memory;
		}

		/// <summary>
		/// Room for the next bytes, to be filled by the caller.
		/// </summary>
		public Span<byte> WriteSpan(int length)
		{
			this.Reserve(length);
			Span<byte> span = new Span<byte>(this.m_Buffer, this.m_Origin + this.m_Position, length);
			this.Advance(length);
			return span;
		}

		public override void WriteByte(byte value)
		{
			this.Reserve(1);
			this.m_Buffer[this.m_Origin + this.m_Position] = value;
			this.Advance(1);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			this.Reserve(count);
			Buffer.BlockCopy(buffer, offset, this.m_Buffer, this.m_Origin + this.m_Position, count);
			this.Advance(count);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int n = Math.Min(count, this.m_Length - this.m_Position);
			if (n <= 0)
			{
				return 0;
			}
			Buffer.BlockCopy(this.m_Buffer, this.m_Origin + this.m_Position, buffer, offset, n);
			this.m_Position += n;
			return n;
		}

		/// <summary>
		/// Makes the array hold count more bytes from the position, moving to a larger one (and
		/// to the start of it) when it is short.
		/// </summary>
		private void Reserve(int count)
		{
			int need = this.m_Origin + this.m_Position + count;
			if (need <= this.m_Buffer.Length)
			{
				return;
			}
			int size = Math.Max(this.m_Position + count, this.m_Buffer.Length * 2);
			byte[] buffer = new byte[size];
			Buffer.BlockCopy(this.m_Buffer, this.m_Origin, buffer, 0, this.m_Length);
			this.m_Buffer = buffer;
			this.m_Origin = 0;
		}

		private void Advance(int count)
		{
			this.m_Position += count;
			if (this.m_Position > this.m_Length)
			{
				this.m_Length = this.m_Position;
			}
		}

		public override bool CanRead => true;

		public override bool CanSeek => true;

		public override bool CanWrite => true;

		public override long Length => this.m_Length;

		public override long Position
		{
			get => this.m_Position;
			set => this.m_Position = (int)value;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					this.m_Position = (int)offset;
					break;
				case SeekOrigin.Current:
					this.m_Position += (int)offset;
					break;
				case SeekOrigin.End:
					this.m_Position = this.m_Length + (int)offset;
					break;
			}
			return this.m_Position;
		}

		/// <summary>
		/// The position stays within the new length.
		/// </summary>
		public override void SetLength(long value)
		{
			int length = (int)value;
			if (length > this.m_Length)
			{
				int position = this.m_Position;
				this.m_Position = this.m_Length;
				this.Reserve(length - this.m_Length);
				this.m_Position = position;
			}
			this.m_Length = length;
			if (this.m_Position > length)
			{
				this.m_Position = length;
			}
		}

		public override void Flush()
		{
		}

		/// <summary>
		/// Lets go of the array; SetBuffer makes the stream usable again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			this.m_Buffer = Array.Empty<byte>();
			this.m_Origin = 0;
			this.m_Length = 0;
			this.m_Position = 0;
			base.Dispose(disposing);
		}
	}
}
