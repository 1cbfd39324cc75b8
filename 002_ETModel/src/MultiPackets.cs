using System.IO;

namespace ETModel
{
	/// <summary>
	/// The parts of one message sent in several packets, joined in the order they arrive.
	/// </summary>
	public class MultiPackets: ConcurrentPool<MultiPackets>
	{
		private int m_Times;
		private int m_Received;

		public MemoryStream Stream { get; private set; }

		public void Start(int length, int times, MemoryStream stream)
		{
			this.m_Times = times;
			this.m_Received = 0;
			this.Stream = stream;
		}

		/// <summary>
		/// True once the last of the parts is written.
		/// </summary>
		public bool Write(byte[] bytes, int offset, int count)
		{
			this.Stream.Write(bytes, offset, count);
			return ++this.m_Received >= this.m_Times;
		}

		public bool Write(byte[] bytes)
		{
			return this.Write(bytes, 0, bytes.Length);
		}

		public override void Dispose()
		{
			this.Stream?.Dispose();
			this.Stream = null;
			base.Dispose();
		}
	}
}
