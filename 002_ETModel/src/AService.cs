using System;
using System.Net;
using Microsoft.IO;

namespace ETModel
{
	/// <summary>
	/// One transport: it listens, accepts and connects channels. Socket callbacks come on other
	/// threads; Dispatch brings them to the thread the service belongs to.
	/// </summary>
	public abstract class AService: Component
	{
		/// <summary>
		/// Pooled streams for packets, shared by all services.
		/// </summary>
		public static readonly RecyclableMemoryStreamManager MemoryStreamManager = new RecyclableMemoryStreamManager();

		/// <summary>
		/// Runs for each channel the service accepts.
		/// </summary>
		public event Action<AChannel> AcceptCallback;

		protected void OnAccept(AChannel channel)
		{
			this.AcceptCallback?.Invoke(channel);
		}

		public abstract AChannel GetChannel(long id);

		public abstract AChannel ConnectChannel(IPEndPoint ipEndPoint);

		public abstract AChannel ConnectChannel(string address);

		public abstract void Remove(long channelId);

		public abstract void Update();

		public abstract void Dispatch(Action action, string name);

		public abstract void Dispatch(Action<object> action, object args, string name);
	}
}
