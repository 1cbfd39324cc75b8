/*
 * Wraps one WebSocket as a channel. Send copies each packet into a queue, and a single send loop
 * drains it in order, with the queue lock and m_IsSending making sure only one loop runs at a
 * time. Start makes an outgoing channel connect first, or makes an accepted one begin receiving.
 * Once connected, an outgoing channel starts receiving and flushes the packets queued while it was
 * connecting. The receive loop gathers frames into a pooled stream until EndOfMessage. Each whole
 * message, and each error, is posted through Service.Dispatch, so OnRead and OnError run there and
 * are skipped once the channel is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace ETModel
{
	/// <summary>
	/// One WebSocket connection. Reading and writing run as tasks on the thread pool; what they
	/// read, and their errors, come back through the service's Dispatch.
	/// </summary>
	public sealed class WChannel: AChannel
	{
		private readonly WebSocket m_WebSocket;

		private readonly Uri m_Uri;

		/// <summary>
		/// Packets waiting to be written. Its lock also guards m_IsConnected and m_IsSending.
		/// </summary>
		private readonly Queue<byte[]> m_Queue = new Queue<byte[]>();

		private bool m_IsConnected;

		/// <summary>
		/// True while a SendAsync loop owns the queue, so Send starts no second loop and writes
		/// never interleave.
		/// </summary>
		private bool m_IsSending;

		/// <summary>
		/// An accepted connection.
		/// </summary>
		public WChannel(WebSocket webSocket, IPEndPoint remoteAddress, WService service): base(service, ChannelType.Accept)
		{
			this.m_WebSocket = webSocket;
			this.RemoteAddress = remoteAddress;
			// An accepted socket is already open, so Start goes straight to receiving.
			this.m_IsConnected = true;
		}

		/// <summary>
		/// A connection to make to a ws:// URI; Start connects.
		/// </summary>
		public WChannel(Uri uri, WService service): base(service, ChannelType.Connect)
		{
			this.m_Uri = uri;
			this.m_WebSocket = new ClientWebSocket();
			this.RemoteAddress = NetworkHelper.ToIPEndPoint(uri.Host, uri.Port);
		}

		public override MemoryStream Stream { get; } = AService.MemoryStreamManager.GetStream("message", ushort.MaxValue);

		protected override void OnDisposed()
		{
			base.OnDisposed();
			this.Stream.Dispose();
			// Abort comes before Dispose so that a pending receive or send ends. Its catch calls
			// Fail, whose dispatched OnError is then skipped because the channel is disposed.
			this.m_WebSocket.Abort();
			this.m_WebSocket.Dispose();
		}

		public override void Start()
		{
			if (!this.m_IsConnected)
			{
				this.ConnectAsync();
				return;
			}
			this.ReceiveAsync();
		}

		public override void Send(MemoryStream stream)
		{
			if (this.IsDisposed)
			{
				return;
			}

			// The whole stream is copied from position 0, whatever its current position.
			byte[] bytes = new byte[stream.Length];
			stream.Seek(0, SeekOrigin.Begin);
			stream.Read(bytes, 0, bytes.Length);
			lock (this.m_Queue)
			{
				this.m_Queue.Enqueue(bytes);
				// Before the connection is up, or while a loop is already sending, the packet only
				// waits. The connect callback or the running loop picks it up.
				if (!this.m_IsConnected || this.m_IsSending)
				{
					return;
				}
				this.m_IsSending = true;
			}
			this.SendAsync();
		}

		/// <summary>
		/// Errors are raised on the dispatch context, not on the pool thread that hit them.
		/// </summary>
		private void Fail(int error)
		{
			this.Service.Dispatch(() =>
			{
				if (!this.IsDisposed)
				{
					this.OnError(error);
				}
			}, "WChannel.Error");
		}

		private async void ConnectAsync()
		{
			try
			{
				await ((ClientWebSocket)this.m_WebSocket).ConnectAsync(this.m_Uri, CancellationToken.None).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				// The socket error, when one lies under the WebSocket and HTTP errors.
				Exception inner = e;
				// Walks the InnerException chain. If no SocketException is found, the error is
				// SocketError.NotConnected.
				while (inner != null && !(inner is SocketException))
				{
					inner = inner.InnerException;
				}
				this.Fail(inner == null ? (int)SocketError.NotConnected : (int)((SocketException)inner).SocketErrorCode);
				return;
			}

			this.Service.Dispatch(() =>
			{
				if (this.IsDisposed)
				{
					return;
				}
				bool send;
				// Marking the channel connected and claiming the send loop under one lock keeps a
				// concurrent Send from starting a second loop.
				lock (this.m_Queue)
				{
					this.m_IsConnected = true;
					send = this.m_Queue.Count > 0;
					this.m_IsSending = send;
				}
				this.ReceiveAsync();
				if (send)
				{
					this.SendAsync();
				}
			}, "WChannel.Connect");
		}

		private async void ReceiveAsync()
		{
			// One 8192-byte buffer serves every read. Each message gets its own stream, so the
			// buffer can be refilled while an earlier message waits for dispatch.
			byte[] buffer = new byte[8192];
			try
			{
				while (true)
				{
					// For example, a 20000-byte message may take three reads (8192, 8192 and 3616
					// bytes), all appended to this one stream.
					MemoryStream stream = this.GetStream("message", buffer.Length);
					WebSocketReceiveResult result;
					do
					{
						result = await this.m_WebSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
						// A close frame drops the partly read message and ends the loop with error
						// 102008.
						if (result.MessageType == WebSocketMessageType.Close)
						{
							stream.Dispose();
							this.Fail(102008);
							return;
						}
						stream.Write(buffer, 0, result.Count);
					}
					while (!result.EndOfMessage);

					stream.Seek(0, SeekOrigin.Begin);
					// The stream is disposed in finally, so it is returned even when the channel
					// is disposed or OnRead throws.
					this.Service.Dispatch(() =>
					{
						try
						{
							if (!this.IsDisposed)
							{
								this.OnRead(stream);
							}
						}
						finally
						{
							stream.Dispose();
						}
					}, "WChannel.Receive");
				}
			}
			catch (Exception)
			{
				// Aborted, or the other end went away.
				this.Fail(102008);
			}
		}

		private async void SendAsync()
		{
			try
			{
				while (true)
				{
					byte[] bytes;
					lock (this.m_Queue)
					{
						// m_IsSending is cleared only under the lock and with the queue empty, so
						// a packet queued afterwards finds no loop and starts one.
						if (this.m_Queue.Count == 0)
						{
							this.m_IsSending = false;
							return;
						}
						bytes = this.m_Queue.Dequeue();
					}
					// Each packet goes out as one complete binary message.
					await this.m_WebSocket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, CancellationToken.None).ConfigureAwait(false);
				}
			}
			catch (Exception)
			{
				this.Fail(102008);
			}
		}
	}
}
