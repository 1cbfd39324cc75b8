using System;
using System.IO;
using System.Net;

namespace ETModel
{
	/// <summary>
	/// One connection of a service. A packet read is handed on through ReadCallback; a socket
	/// error through ErrorCallback, after which the channel is of no more use.
	/// </summary>
	public abstract class AChannel: ComponentWithId
	{
		public ChannelType ChannelType { get; }

		public AService Service { get; }

		public IPEndPoint RemoteAddress { get; protected set; }

		public event Action<AChannel, int> ErrorCallback;

		public event Action<MemoryStream> ReadCallback;

		protected AChannel(AService service, ChannelType channelType)
		{
			this.Service = service;
			this.ChannelType = channelType;
		}

		/// <summary>
		/// Starts connecting or reading.
		/// </summary>
		public abstract void Start();

		/// <summary>
		/// The channel's own stream, which a session fills with each message it sends.
		/// </summary>
		public abstract MemoryStream Stream { get; }

		/// <summary>
		/// Sends the stream's bytes from 0 to its length as one packet; they are copied before
		/// this returns, so the caller may reuse the stream.
		/// </summary>
		public abstract void Send(MemoryStream stream);

		/// <summary>
		/// A pooled stream of at least the given capacity; disposing it gives it back.
		/// </summary>
		public MemoryStream GetStream(string tag, int capacity)
		{
			return AService.MemoryStreamManager.GetStream(tag, capacity);
		}

		protected void OnRead(MemoryStream memoryStream)
		{
			this.ReadCallback?.Invoke(memoryStream);
		}

		protected void OnError(int error)
		{
			this.ErrorCallback?.Invoke(this, error);
		}

		protected override void OnDisposed()
		{
			base.OnDisposed();
			this.ErrorCallback = null;
			this.ReadCallback = null;
		}
	}
}
