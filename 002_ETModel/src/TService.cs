/*
 * Owns the TCP channels of one service: given an endpoint it listens and accepts connections in a
 * loop, and ConnectChannel adds outgoing ones. Every channel is kept in m_Channels by Id until
 * Remove or disposal disposes it. Socket completions, both the service's and its channels', are
 * posted to OneThreadSynchronizationContext, so handlers run on that context's thread and Update
 * has nothing to poll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ETModel
{
	/// <summary>
	/// TCP: each packet goes with its length in front (PacketSizeLength bytes, little-endian).
	/// Socket callbacks are brought to the main thread through OneThreadSynchronizationContext.
	/// </summary>
	public sealed class TService: AService
	{
		/// <summary>
		/// Accepted and outgoing channels alike; GetChannel returns null for an unknown Id.
		/// </summary>
		private readonly Dictionary<long, TChannel> m_Channels = new Dictionary<long, TChannel>();

		/// <summary>
		/// Null for a connect-only service and after disposal; OnAcceptComplete checks it to end
		/// the accept loop.
		/// </summary>
		private Socket m_Acceptor;

		private readonly SocketAsyncEventArgs m_InnArgs = new SocketAsyncEventArgs();

		public int PacketSizeLength { get; }

		/// <summary>
		/// Connects only.
		/// </summary>
		public TService(int packetSizeLength)
		{
			this.PacketSizeLength = packetSizeLength;
		}

		public TService(IPEndPoint ipEndPoint, Action<AChannel> acceptCallback, int packetSizeLength): this(packetSizeLength)
		{
			this.AcceptCallback += acceptCallback;

			this.m_Acceptor = new Socket(ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			this.m_Acceptor.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			this.m_InnArgs.Completed += this.OnComplete;
			this.m_Acceptor.Bind(ipEndPoint);
			// Up to 1000 pending connections can wait for an accept.
			this.m_Acceptor.Listen(1000);
			this.AcceptAsync();
		}

		protected override void OnDisposed()
		{
			base.OnDisposed();
			this.m_Acceptor?.Close();
			this.m_Acceptor = null;
			this.m_InnArgs.Dispose();
			// Disposes from a copy, so the loop does not walk the dictionary while channels are
			// being disposed.
			foreach (TChannel channel in this.m_Channels.Values.ToArray())
			{
				channel.Dispose();
			}
			this.m_Channels.Clear();
		}

		private void AcceptAsync()
		{
			// Reset before each accept so the args hand out a new socket each time.
			this.m_InnArgs.AcceptSocket = null;
			if (this.m_Acceptor.AcceptAsync(this.m_InnArgs))
			{
				return;
			}
			// A synchronous accept raises no Completed event, so its handler is called here.
			this.OnAcceptComplete(this.m_InnArgs);
		}

		private void OnComplete(object sender, SocketAsyncEventArgs e)
		{
			switch (e.LastOperation)
			{
				case SocketAsyncOperation.Accept:
					this.Dispatch(this.OnAcceptComplete, e, "TService.Accept");
					break;
				default:
					throw new Exception($"socket accept error: {e.LastOperation}");
			}
		}

		private void OnAcceptComplete(object state)
		{
			if (this.m_Acceptor == null)
			{
				return;
			}
			SocketAsyncEventArgs e = (SocketAsyncEventArgs)state;
			if (e.SocketError != SocketError.Success)
			{
				// A failed accept is logged and the loop goes on.
				Log.Error($"accept error {e.SocketError}");
				this.AcceptAsync();
				return;
			}

			TChannel channel = new TChannel(e.AcceptSocket, this);
			this.m_Channels[channel.Id] = channel;
			try
			{
				// An exception from the accept callback is logged and does not stop accepting.
				this.OnAccept(channel);
			}
			catch (Exception exception)
			{
				Log.Error(exception);
			}

			// The callback may have disposed the service.
			if (this.m_Acceptor == null)
			{
				return;
			}
			this.AcceptAsync();
		}

		public override AChannel GetChannel(long id)
		{
			this.m_Channels.TryGetValue(id, out TChannel channel);
			return channel;
		}

		public override AChannel ConnectChannel(IPEndPoint ipEndPoint)
		{
			// Only registered here; the caller's Start on the channel makes the connection.
			TChannel channel = new TChannel(ipEndPoint, this);
			this.m_Channels[channel.Id] = channel;
			return channel;
		}

		public override AChannel ConnectChannel(string address)
		{
			return this.ConnectChannel(NetworkHelper.ToIPEndPoint(address));
		}

		public override void Remove(long channelId)
		{
			if (!this.m_Channels.TryGetValue(channelId, out TChannel channel))
			{
				return;
			}
			this.m_Channels.Remove(channelId);
			channel.Dispose();
		}

		public override void Update()
		{
		}

		public override void Dispatch(Action action, string name)
		{
			// The name is not used; the action is queued for the context's thread.
			OneThreadSynchronizationContext.Instance.Post(action);
		}

		public override void Dispatch(Action<object> action, object args, string name)
		{
			OneThreadSynchronizationContext.Instance.Post(() => action(args));
		}
	}
}
