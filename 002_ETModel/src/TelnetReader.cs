/*
 * Receives bytes from one telnet socket into a fixed buffer and lets a handler parse them. Unread
 * data lies between Offset and Length. Before each receive, the unread tail is moved to the front
 * and the socket fills the space after it. Each completed receive extends Length and calls the
 * handler repeatedly until it returns false or the reader is disposed. Socket errors, a closed
 * connection and handler exceptions are reported through onError with a code.
 */
using System;
using System.Net.Sockets;

namespace ETModel
{
	public class TelnetReader
	{
		public byte[] Buffer;
		public int    Capacity { get; private set; }
		public int    Length;
		public int    Offset;
		public int    Count  => Length - Offset;
		public bool   IsDisposed => m_Socket == null;

		private Socket     m_Socket;
		private SocketAsyncEventArgs m_InnArgs = new SocketAsyncEventArgs();
		private readonly Action<int> m_OnError;
		private TelnetClient         m_Client;
		private Func<TelnetReader, bool> m_Handler;
		public event Func<TelnetReader, bool> Handler
		{
			add => m_Handler += value;
			remove => m_Handler -= value;
		}

		public TelnetReader(TelnetClient client, Socket socket, Action<int> onError, int capacity = 4096 * 1)
		{
			m_Client       = client;
			m_Socket       = socket;
			m_OnError      = onError;
			m_InnArgs.Completed += OnCompleted;
			Capacity   = capacity;
			Buffer     = new byte[capacity];
		}

		public void Dispose()
		{
			m_Socket      = null;
			m_Client      = null;
			m_InnArgs.Dispose();
			m_InnArgs     = null;
		}

		public void Start()
		{
			Recv();
		}

		public byte ReadByte()
		{
			if (Offset >= Length)
				throw new Exception($"No data for read.");

			return Buffer[Offset++];
		}

		// 读取数据直到遇到结束符
		public byte[] ReadOptions()
		{
			int begin = Offset;
			SkipUntil(Telnet.TN_SE);
			// The last two bytes consumed, the terminating SE and the byte before it, are left
			// out. For example, with begin 0 and bytes [24, 0, 'x', IAC, SE], Offset ends at 5 and
			// data holds 3 bytes.
			byte[] data = new byte[Offset - 2 - begin];
			for (int i = 0; i < data.Length; ++i)
			{
				data[i] = Buffer[begin + i];
			}
			return data;
		}

		// 在当前Offset开始，查找。当前Offset不会移动。
		public bool Find(byte data)
		{
			int position = Offset;
			while (position < Length)
			{
				if (Buffer[position++] == data)
					return true;
			}
			return false;
		}

		public void SkipUntil(byte data)
		{
			while (Offset < Length)
			{
				if (Buffer[Offset++] == data)
					break;
			}
		}

		public byte Peek(int offset = 0)
		{
			if (Offset >= Length)
				throw new Exception($"No data for peek.");

			return Buffer[Offset + offset];
		}

		public void Seek(int count = 1)
		{
			Offset += count;
		}

		private void Recv()
		{
			if (m_Socket == null)
				return;

			ResetPosition();

			RecvAsync(Buffer, Length, Capacity - Length);
		}

		private void RecvAsync(byte[] buffer, int offset, int count)
		{
			try
			{
				m_InnArgs.SetBuffer(buffer, offset, count);
			}
			catch (Exception e)
			{
				throw new Exception($"socket set buffer error: {buffer.Length}, {offset}, {count}", e);
			}


			// ReceiveAsync returns false when it finished synchronously; Completed is then not
			// raised, so the result is handled here directly.
			if (m_Socket.ReceiveAsync(m_InnArgs)) return;
			OnRecvComplete(m_InnArgs);
		}

		private void ResetPosition()
		{
			if (Offset > 0)
			{
				int count = Count;
				if (count > 0)
				{
					// For example, with Offset 6 and Length 10, the 4 unread bytes move to indexes
					// 0 to 3, Length becomes 4, and the next receive writes from index 4 into the
					// remaining Capacity minus 4 bytes.
					Array.Copy(Buffer, Offset, Buffer, 0, count);
				}

				Length = count;
				Offset = 0;
			}
		}

		private void OnRecvComplete(object state)
		{
			if (m_Socket == null)
				return;
			SocketAsyncEventArgs e = (SocketAsyncEventArgs) state;

			if (e.SocketError != SocketError.Success)
			{
				OnError((int) e.SocketError);
				return;
			}

			// A successful receive of zero bytes means the peer closed the connection.
			if (e.BytesTransferred == 0)
			{
				OnError(102008);
				return;
			}
			Length += e.BytesTransferred;
			do
			{
				try
				{
					if (!Handle())
						break;
				}
				catch (Exception exception)
				{
					Log.Error($"Remote ip:{m_Socket?.RemoteEndPoint} {exception.ToString()}");
					OnError(102010);
					return;
				}
			} while (m_Socket != null);

			// If the handler disposed the reader, the socket is null and Recv returns without
			// starting another receive.
			Recv();
		}

		private bool Handle()
		{
			return m_Handler(this);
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
			// Completions raised by the socket are forwarded to run through the client's service
			// Dispatch; any operation other than Receive or Disconnect throws.
			switch (e.LastOperation)
			{
				case SocketAsyncOperation.Disconnect:
					m_Client?.Service.Dispatch(OnDisconnect, e, "TelnetReader");
					break;
				case SocketAsyncOperation.Receive:
					m_Client?.Service.Dispatch(OnRecvComplete, e, "TelnetReader");
					break;
				default:
					throw new Exception($"socket error: {e.LastOperation}");
			}
		}
	}
}
