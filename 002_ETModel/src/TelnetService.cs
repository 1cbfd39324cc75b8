/*
 * Listens for telnet TCP connections and owns the connected clients. Each accepted socket becomes
 * a TelnetClient, stored in Clients by Id and handed to OnAccept, after which the next accept
 * starts, so only one accept is outstanding at a time. Socket callbacks and client work go through
 * Dispatch onto a single-thread Executor. Login checks are delegated to the OnAuthHandler
 * subscribers. Outgoing connections and Update are not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ETModel
{
	public class TelnetService : AService
	{
		public readonly Dictionary<long, TelnetClient> Clients = new Dictionary<long, TelnetClient>();

		private          Socket               m_Acceptor;
		private readonly SocketAsyncEventArgs m_InnArgs = new SocketAsyncEventArgs();
		private          Func<TelnetClient, bool> m_OnAuthHandler;
		private          Executor m_Executor;

		public event Func<TelnetClient, bool> OnAuthHandler
		{
			add => m_OnAuthHandler += value;
			remove => m_OnAuthHandler -= value;
		}

		public TelnetService(IPEndPoint iPEndPoint, Action<AChannel> acceptCallback)
		{
			AcceptCallback += acceptCallback;
			
			m_Executor = new Executor("TelnetService", 1);
			m_Acceptor = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			m_Acceptor.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);
			m_Acceptor.Bind(iPEndPoint);
			// Up to 10 pending connections may wait in the backlog.
			m_Acceptor.Listen(10);
			Log.Event($"********* 启动TELNET服务，端口{iPEndPoint.Port} *********");
			m_InnArgs.Completed += OnComplete;
			AcceptAsync();
		}
		
		protected override void OnDisposed()
		{
            base.OnDisposed();
			m_Acceptor.Dispose();
			m_Acceptor = null;

			// Clients are disposed from a copy, so any change to the dictionary during a client's
			// Dispose cannot break the loop. The executor is disposed last, after which Dispatch
			// drops work.
			foreach (var ch in Clients.Values.ToArray())
			{
				ch.Dispose();
			}
			Clients.Clear();
			m_Executor.Dispose();
			m_Executor = null;
			
		}

		private void AcceptAsync()
		{
			// The same args object is reused for every accept, so the previously accepted socket
			// must be cleared before it can be used again.
			m_InnArgs.AcceptSocket = null;
			// A false return means the accept finished synchronously and no Completed event
			// follows, so the result is processed here.
			if (m_Acceptor.AcceptAsync(m_InnArgs))
			{
				return;
			}
			OnAcceptCompleted(m_InnArgs);
		}

		private void OnComplete(object sender, SocketAsyncEventArgs e)
		{
			switch (e.LastOperation)
			{
				case SocketAsyncOperation.Accept:
					Dispatch(OnAcceptCompleted, e, "OnAcceptCompleted");
					break;
				default:
					throw new Exception($"socket accept error: {e.LastOperation}");
			}
		}

		private void OnAcceptCompleted(object state)
		{
			// Accept results that arrive after disposal are ignored.
			if (m_Acceptor == null)
				return;
			SocketAsyncEventArgs e = (SocketAsyncEventArgs)state;
			if (e.SocketError != SocketError.Success)
			{
				Log.Error($"accept error {e.SocketError}");
				// 开始新的accept
				AcceptAsync();
				return;
			}

			TelnetClient channel = new TelnetClient(e.AcceptSocket, this);
			Clients[channel.Id] = channel;
			// Exceptions from OnAccept are logged so the accept loop keeps running.
			try
			{
				OnAccept(channel);
			}
			catch (Exception exception)
			{
				Log.Error(exception);
			}

			// 开始新的accept
			if (m_Acceptor == null)
				return;
			// OnAccept may have disposed the service; only when the acceptor is still present is a
			// new accept started.
			AcceptAsync();
		}

		/// <summary>
		/// 执行任务
		/// </summary>
		/// <param name="action">执行函数</param>
		public override void Dispatch(System.Action action, string name)
		{
			// After disposal the executor is null, and dispatched work is silently dropped.
			if (m_Executor == null) return;
			// On the executor thread the action runs inline instead of being queued, so work
			// dispatched from inside a dispatched action executes before that action returns.
			if (m_Executor.ThreadId == Environment.CurrentManagedThreadId)
			{
				try
				{
					action();
				}
				catch (Exception exception)
				{
					Log.Error(exception);
				}
			}
			else
			{
				m_Executor.Dispatch(action, name);
			}
		}

		public override void Dispatch(Action<object> action, object args, string name)
		{
			if (m_Executor == null) return;
			if (m_Executor.ThreadId == Environment.CurrentManagedThreadId)
			{
				try
				{
					action(args);
				}
				catch (Exception exception)
				{
					Log.Error(exception);
				}
			}
			else
			{
				m_Executor.Dispatch(() =>
				{
					action(args);
				}, name);
			}
		}

		public bool OnAuth(TelnetClient client)
		{
			// With several subscribers, only the last one's result is returned, as for any
			// multicast delegate.
			return m_OnAuthHandler(client);
		}

		public override void Remove(long channelId)
		{
			TelnetClient channel;
			// Unknown ids are ignored; a known client is removed from Clients and then disposed.
			if (!Clients.TryGetValue(channelId, out channel))
				return;
			Clients.Remove(channelId);
			channel.Dispose();
		}
		
		public override AChannel GetChannel(long id)
		{
			TelnetClient channel;
			if (Clients.TryGetValue(id, out channel))
				return channel;
			return null;
		}

		public override AChannel ConnectChannel(IPEndPoint ipEndPoint)
		{
			throw new NotSupportedException();
		}

		public override AChannel ConnectChannel(string address)
		{
			throw new NotSupportedException();
		}
		
		public override void Update()
		{
			throw new NotSupportedException();
		}
	}
}
