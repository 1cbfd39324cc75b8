/*
 * Sends bytes to one telnet socket, one buffer at a time. Write hands data to the service's
 * Dispatch, where it is queued. Send starts a socket send only when none is in flight, and each
 * completed send starts the next queued buffer. The helper methods build telnet command,
 * negotiation and subnegotiation sequences and pass them to Write. Socket errors and zero-byte
 * sends are reported through onError.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace ETModel
{
	public class TelnetWriter
	{
		private Socket                m_Socket;
		/// <summary>
		/// True while a send is outstanding. It keeps sends to one at a time, so buffers go out in
		/// queue order.
		/// </summary>
		private bool                  m_IsSending;
		private TelnetClient          m_Client;
		private SocketAsyncEventArgs  m_OutArgs = new SocketAsyncEventArgs();
		private readonly Action<int>  m_OnError;
		private readonly Queue<byte[]>m_Queue = new Queue<byte[]>();
		private static readonly byte[]Empty = new byte[0];


		public TelnetWriter(TelnetClient client, Socket socket, Action<int> onError)
		{
			m_Client  = client;
			m_Socket  = socket;
			m_OnError = onError;
			m_OutArgs.Completed += OnCompleted;
		}

		public void Dispose()
		{
			m_Socket      = null;
			m_Client      = null;
			m_OutArgs.Dispose();
			m_OutArgs     = null;
		}

		public void Write(byte[] data)
		{
			if (m_Socket == null)
				return;

			// Null or empty data is dropped, so nothing empty is ever queued.
			if (data == null || data.Length == 0)
				return;

			// Queueing goes through the service executor, so the queue and m_IsSending are handled
			// there rather than on each caller's thread.
			m_Client?.Service.Dispatch(DoWrite, data, "TelnetWriter");
		}

		private void DoWrite(object data)
		{
			m_Queue.Enqueue(data as byte[]);
			Send();
		}

		public void Command(byte command)
		{
			// Emits a two-byte sequence: IAC followed by the command byte.
			Write(new byte[] { Telnet.TN_IAC, command });
		}

		public void Do(byte option)
		{
			// Negotiation messages are three bytes: IAC, the verb (DO, DONT, WILL or WONT) and the
			// option code.
			Write(new byte[] { Telnet.TN_IAC, Telnet.TN_DO, option });
		}

		public void Dont(byte option)
		{
			Write(new byte[] { Telnet.TN_IAC, Telnet.TN_DONT, option });
		}

		public void Will(byte option)
		{
			Write(new byte[] { Telnet.TN_IAC, Telnet.TN_WILL, option });
		}

		public void Wont(byte option)
		{
			Write(new byte[] { Telnet.TN_IAC, Telnet.TN_WONT, option });
		}

		public void Option(byte option, byte qualifier, byte[] args)
		{
			// Framing adds six bytes, IAC SB option qualifier before args and IAC SE after, so two
			// arg bytes give an 8-byte message. The args are copied unchanged.
			byte[] data = new byte[args.Length + 6];
			int pos = 0;
			data[pos++] = Telnet.TN_IAC;
			data[pos++] = Telnet.TN_SB;
			data[pos++] = option;
			data[pos++] = qualifier;
			for (int i = 0; i < args.Length; ++i)
			{
				data[pos++] = args[i];
			}
			data[pos++] = Telnet.TN_IAC;
			data[pos++] = Telnet.TN_SE;
			Write(data);
		}
		
		public void Option(byte option, byte qualifier)
		{
			Option(option, qualifier, Empty);
		}
		
		public void Option(byte option, byte[] args)
		{
			// Same frame without the qualifier byte, so the framing adds five bytes.
			byte[] data = new byte[args.Length + 5];
			int pos = 0;
			data[pos++] = Telnet.TN_IAC;
			data[pos++] = Telnet.TN_SB;
			data[pos++] = option;
			for (int i = 0; i < args.Length; ++i)
			{
				data[pos++] = args[i];
			}
			data[pos++] = Telnet.TN_IAC;
			data[pos++] = Telnet.TN_SE;
			Write(data);
		}

		public void WriteLine()
		{
			Write(Telnet.Terminal.NewLineBytes);
		}

		private void Send()
		{
			if (m_Socket == null || m_IsSending)
				return;
			if (m_Queue.Count > 0)
			{
				m_IsSending = true;
				byte[] data = m_Queue.Dequeue();
				SendAsync(data, 0, data.Length);
			}
		}

		private void SendAsync(byte[] buffer, int offset, int count)
		{
			try
			{
				m_OutArgs.SetBuffer(buffer, offset, count);
			}
			catch (Exception e)
			{
				throw new Exception($"socket set buffer error: {buffer.Length}, {offset}, {count}", e);
			}

			// A false return means the send finished synchronously and Completed will not fire, so
			// completion is handled inline.
			if (m_Socket.SendAsync(m_OutArgs)) 
				return;
			OnSendComplete(m_OutArgs);
		}


		private void OnSendComplete(object state)
		{
			// The flag is cleared before any check, so whatever the outcome, a later Send is not
			// blocked.
			m_IsSending = false;
			if (m_Socket == null)
				return;
			SocketAsyncEventArgs e = (SocketAsyncEventArgs) state;

			if (e.SocketError != SocketError.Success)
			{
				OnError((int) e.SocketError);
				return;
			}

			if (e.BytesTransferred == 0)
			{
				OnError(102008);
				return;
			}

			// Continues with the next queued buffer, if any.
			Send();
		}

		private void OnDisconnect(object state)
		{
			SocketAsyncEventArgs e = (SocketAsyncEventArgs) state;
			OnError((int) e.SocketError);
		}

		private void OnError(int error)
		{
			m_OnError(error);
		}

		private void OnCompleted(object sender, SocketAsyncEventArgs e)
		{
			// Completions are forwarded through the service's Dispatch; any operation other than
			// Send or Disconnect throws.
			switch (e.LastOperation)
			{
				case SocketAsyncOperation.Disconnect:
					m_Client?.Service.Dispatch(OnDisconnect, e, "TelnetWriter");
					break;
				case SocketAsyncOperation.Send:
					m_Client?.Service.Dispatch(OnSendComplete, e, "TelnetWriter");
					break;
				default:
					throw new Exception($"socket error: {e.LastOperation}");
			}
		}

	}
}
