using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ETModel
{
	/// <summary>
	/// A network of sessions over one service: it listens where it is told to, takes the sessions
	/// the service accepts (each must then authenticate, see WaitAuth) and creates sessions to
	/// other ends.
	/// </summary>
	public abstract class NetworkComponent: Component
	{
		public AppType AppType;

		protected AService Service;

		private readonly Dictionary<long, Session> m_Sessions = new Dictionary<long, Session>();

		public IMessagePacker MessagePacker { get; set; }

		public IMessageDispatcher MessageDispatcher { get; set; }

		public IMultiPacketHandler MultiPacketHandler { get; set; }

		/// <summary>
		/// Bytes of the length in front of each TCP packet: 2 (packets up to 65535 bytes) or 4.
		/// </summary>
		public int PacketSizeLength { get; private set; }

		/// <summary>
		/// The largest packet; a longer message goes through the multi-packet handler.
		/// </summary>
		public int MaxPacketLength => this.PacketSizeLength == 2 ? ushort.MaxValue : int.MaxValue;

		/// <summary>
		/// Connects only, listens nowhere.
		/// </summary>
		public void Awake(NetworkProtocol protocol, int packetSizeLength = 4)
		{
			this.PacketSizeLength = packetSizeLength;
			switch (protocol)
			{
				case NetworkProtocol.TCP:
					this.Service = new TService(packetSizeLength);
					break;
				case NetworkProtocol.WebSocket:
					this.Service = new WService();
					break;
			}
		}

		public void Awake(NetworkProtocol protocol, IPEndPoint ipEndPoint, int packetSizeLength = 4)
		{
			this.PacketSizeLength = packetSizeLength;
			switch (protocol)
			{
				case NetworkProtocol.TCP:
					this.Service = new TService(ipEndPoint, this.OnAccept, packetSizeLength);
					break;
				case NetworkProtocol.WebSocket:
					this.Service = new WService(new[] { $"http://{ipEndPoint}/" }, this.OnAccept);
					break;
			}
		}

		/// <summary>
		/// TCP listens on "host:port"; WebSocket on the HTTP prefixes in the address, split by ';'
		/// (e.g. "http://*:10002/").
		/// </summary>
		public void Awake(NetworkProtocol protocol, string address, int packetSizeLength = 4)
		{
			this.PacketSizeLength = packetSizeLength;
			switch (protocol)
			{
				case NetworkProtocol.TCP:
					this.Service = new TService(NetworkHelper.ToIPEndPoint(address), this.OnAccept, packetSizeLength);
					break;
				case NetworkProtocol.WebSocket:
					this.Service = new WService(address.Split(';'), this.OnAccept);
					break;
			}
		}

		private void OnAccept(AChannel channel)
		{
			Session session = this.CreateSession(channel);
			this.WaitAuth(session);
			session.Start();
		}

		private Session CreateSession(AChannel channel)
		{
			Session session = ComponentFactory.CreateWithParent<Session>(this, false);
			session.Awake(channel);
			this.m_Sessions.Add(session.Id, session);
			return session;
		}

		/// <summary>
		/// A new session to the end point; it connects in the background, and a failure closes it
		/// with the socket error.
		/// </summary>
		public Session Create(IPEndPoint ipEndPoint)
		{
			Session session = this.CreateSession(this.Service.ConnectChannel(ipEndPoint));
			session.Start();
			return session;
		}

		/// <summary>
		/// "host:port" for TCP, a ws:// URI for WebSocket.
		/// </summary>
		public Session Create(string address)
		{
			Session session = this.CreateSession(this.Service.ConnectChannel(address));
			session.Start();
			return session;
		}

		public Session Get(long id)
		{
			this.m_Sessions.TryGetValue(id, out Session session);
			return session;
		}

		/// <summary>
		/// A session to the end point; here always a new one.
		/// </summary>
		public virtual Session Get(IPEndPoint ipEndPoint)
		{
			return this.Create(ipEndPoint);
		}

		/// <summary>
		/// Drops the session and closes it.
		/// </summary>
		public virtual void Remove(long id)
		{
			if (!this.m_Sessions.TryGetValue(id, out Session session))
			{
				return;
			}
			this.m_Sessions.Remove(id);
			session.Dispose();
		}

		public void Update()
		{
			this.Service?.Update();
		}

		/// <summary>
		/// Checks the credentials a connecting end sends in its auth message.
		/// </summary>
		public abstract bool Auth(int id, long time, string checksum);

		/// <summary>
		/// Called for each accepted session before it reads anything.
		/// </summary>
		protected abstract void WaitAuth(Session session);

		protected override void OnDisposed()
		{
			base.OnDisposed();
			foreach (Session session in this.m_Sessions.Values.ToArray())
			{
				session.Dispose();
			}
			this.m_Sessions.Clear();
			this.Service?.Dispose();
			this.Service = null;
		}
	}
}
