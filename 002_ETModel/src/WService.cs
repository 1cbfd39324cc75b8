/*
 * Runs WebSocket channels. Given prefixes, it starts an HttpListener and an accept loop that
 * upgrades each WebSocket request. Without prefixes, it only makes outgoing channels. Accepted and
 * connected channels alike are kept in m_Channels by Id until Remove or disposal. Dispatch posts
 * every callback to OneThreadSynchronizationContext, so OnAcceptComplete and the channel callbacks
 * run there instead of on pool threads. Update has nothing to poll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Threading.Tasks;

namespace ETModel
{
	/// <summary>
	/// WebSocket: each packet is one binary message. It listens through an HttpListener on HTTP
	/// prefixes and connects to ws:// URIs; callbacks are brought to the main thread through
	/// OneThreadSynchronizationContext.
	/// </summary>
	public sealed class WService: AService
	{
		private readonly Dictionary<long, WChannel> m_Channels = new Dictionary<long, WChannel>();

		/// <summary>
		/// Null for a connect-only service and after disposal. OnAcceptComplete treats null as
		/// closed.
		/// </summary>
		private HttpListener m_Listener;

		/// <summary>
		/// Connects only.
		/// </summary>
		public WService()
		{
		}

		public WService(IEnumerable<string> prefixes, Action<AChannel> acceptCallback)
		{
			this.AcceptCallback += acceptCallback;

			this.m_Listener = new HttpListener();
			foreach (string prefix in prefixes)
			{
				this.m_Listener.Prefixes.Add(prefix);
			}
			this.m_Listener.Start();
			// Not awaited: the accept loop keeps running until the listener is closed.
			this.AcceptAsync(this.m_Listener);
		}

		protected override void OnDisposed()
		{
			base.OnDisposed();
			this.m_Listener?.Close();
			this.m_Listener = null;
			foreach (WChannel channel in this.m_Channels.Values.ToArray())
			{
				channel.Dispose();
			}
			this.m_Channels.Clear();
		}

		private async void AcceptAsync(HttpListener listener)
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					// The listener was closed.
					return;
				}

				try
				{
					if (!context.Request.IsWebSocketRequest)
					{
						// A plain HTTP request gets status 400, and the loop goes on to the next
						// request.
						context.Response.StatusCode = 400;
						context.Response.Close();
						continue;
					}

					HttpListenerWebSocketContext webSocketContext = await context.AcceptWebSocketAsync(null).ConfigureAwait(false);
					IPEndPoint remoteAddress = context.Request.RemoteEndPoint;
					// The channel is created on the dispatch context, the same place where
					// m_Channels is read and changed.
					this.Dispatch(() => this.OnAcceptComplete(webSocketContext.WebSocket, remoteAddress), "WService.Accept");
				}
				catch (Exception e)
				{
					// A failed upgrade is logged, and accepting continues.
					Log.Error(e);
				}
			}
		}

		private void OnAcceptComplete(WebSocket webSocket, IPEndPoint remoteAddress)
		{
			if (this.m_Listener == null)
			{
				// A socket upgraded while the service was being disposed is aborted and never
				// becomes a channel.
				webSocket.Abort();
				return;
			}

			WChannel channel = new WChannel(webSocket, remoteAddress, this);
			// The channel is registered before OnAccept, so the accept callback can already find
			// it through GetChannel.
			this.m_Channels[channel.Id] = channel;
			try
			{
				this.OnAccept(channel);
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		public override AChannel GetChannel(long id)
		{
			this.m_Channels.TryGetValue(id, out WChannel channel);
			return channel;
		}

		public override AChannel ConnectChannel(IPEndPoint ipEndPoint)
		{
			return this.ConnectChannel($"ws://{ipEndPoint}/");
		}

		public override AChannel ConnectChannel(string address)
		{
			WChannel channel = new WChannel(new Uri(address), this);
			this.m_Channels[channel.Id] = channel;
			// The channel is not connected yet; its Start call makes the connection.
			return channel;
		}

		public override void Remove(long channelId)
		{
			// An unknown or already removed id is ignored.
			if (!this.m_Channels.TryGetValue(channelId, out WChannel channel))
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
			OneThreadSynchronizationContext.Instance.Post(action);
		}

		public override void Dispatch(Action<object> action, object args, string name)
		{
			OneThreadSynchronizationContext.Instance.Post(() => action(args));
		}
	}
}
