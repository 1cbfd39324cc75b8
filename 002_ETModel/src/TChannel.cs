/*
 * Carries length-prefixed packets over one TCP socket, for a connection either accepted by
 * TService or opened by Start. Send appends a prefix and payload to the wait buffer, and StartSend
 * swaps it with the send buffer whenever no send is in flight, so new packets collect while
 * earlier ones are on the wire. Received bytes gather in m_RecvBuffer, where ParsePackets cuts out
 * each whole packet for OnRead and keeps any partial tail. Socket completions are posted through
 * the service's Dispatch, and each handler returns once OnDisposed has set m_Socket to null.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace ETModel
{
	/// <summary>
	/// One TCP connection. Packets to send wait in one buffer while the other is on the wire;
	/// bytes read are cut into packets by the length in front of each.
	/// </summary>
	public sealed class TChannel: AChannel
	{
		private Socket m_Socket;

		/// <summary>
		/// Used for receives only; m_OutArgs serves the connect and then the sends, and m_IsSending
		/// keeps at most one send running on it.
		/// </summary>
		private readonly SocketAsyncEventArgs m_InnArgs = new SocketAsyncEventArgs();

		private readonly SocketAsyncEventArgs m_OutArgs = new SocketAsyncEventArgs();

		/// <summary>
		/// The width of the length prefix: 2 is written and read as a ushort, otherwise as a 4-byte
		/// int.
		/// </summary>
		private readonly int m_PacketSizeLength;

		private bool m_IsConnected;

		/// <summary>
		/// True while m_SendBuffer is on the wire; meanwhile Send only appends to m_WaitBuffer.
		/// </summary>
		private bool m_IsSending;

		private byte[] m_RecvBuffer = new byte[8192];

		/// <summary>
		/// Bytes in m_RecvBuffer not yet cut into packets, which always start at index 0.
		/// </summary>
		private int m_RecvLength;

		private byte[] m_WaitBuffer = new byte[8192];

		private int m_WaitLength;

		private byte[] m_SendBuffer = new byte[8192];

		private int m_SendLength;

		/// <summary>
		/// Bytes of m_SendBuffer already sent, out of m_SendLength.
		/// </summary>
		private int m_SendOffset;

		/// <summary>
		/// An accepted connection.
		/// </summary>
		public TChannel(Socket socket, TService service): base(service, ChannelType.Accept)
		{
			this.m_PacketSizeLength = service.PacketSizeLength;
			this.m_Socket = socket;
			// NoDelay turns off Nagle batching so small packets go out at once.
			this.m_Socket.NoDelay = true;
			this.m_InnArgs.Completed += this.OnComplete;
			this.m_OutArgs.Completed += this.OnComplete;
			this.RemoteAddress = (IPEndPoint)socket.RemoteEndPoint;
			// An accepted socket is connected already, so Start goes straight to receiving.
			this.m_IsConnected = true;
		}

		/// <summary>
		/// A connection to make; Start connects.
		/// </summary>
		public TChannel(IPEndPoint ipEndPoint, TService service): base(service, ChannelType.Connect)
		{
			this.m_PacketSizeLength = service.PacketSizeLength;
			this.m_Socket = new Socket(ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			this.m_Socket.NoDelay = true;
			this.m_InnArgs.Completed += this.OnComplete;
			this.m_OutArgs.Completed += this.OnComplete;
			this.RemoteAddress = ipEndPoint;
		}

		/// <summary>
		/// Taken from the shared MemoryStreamManager with room for ushort.MaxValue bytes, and
		/// disposed with the channel.
		/// </summary>
		public override MemoryStream Stream { get; } = AService.MemoryStreamManager.GetStream("message", ushort.MaxValue);

		protected override void OnDisposed()
		{
			base.OnDisposed();
			this.Stream.Dispose();
			this.m_Socket.Close();
			// A null socket is what Send and every completion handler check, so callbacks already
			// posted do nothing after disposal.
			this.m_Socket = null;
			this.m_InnArgs.Dispose();
			this.m_OutArgs.Dispose();
		}

		public override void Start()
		{
			// A connecting channel starts receiving only from OnConnectComplete.
			if (!this.m_IsConnected)
			{
				this.ConnectAsync();
				return;
			}
			this.StartRecv();
		}

		public override void Send(MemoryStream stream)
		{
			if (this.m_Socket == null)
			{
				return;
			}

			// The whole stream is sent from position 0, whatever its current position.
			int length = (int)stream.Length;
			if (this.m_PacketSizeLength == 2 && length > ushort.MaxValue)
			{
				throw new Exception($"send packet too large: {length}");
			}

			// For example, 10 bytes waiting, a 2-byte prefix and a 100-byte payload need 112; the
			// buffer grows to that or to twice its size, whichever is larger.
			int need = this.m_WaitLength + this.m_PacketSizeLength + length;
			if (need > this.m_WaitBuffer.Length)
			{
				Array.Resize(ref this.m_WaitBuffer, Math.Max(need, this.m_WaitBuffer.Length * 2));
			}
			if (this.m_PacketSizeLength == 2)
			{
				BitConverter.TryWriteBytes(new Span<byte>(this.m_WaitBuffer, this.m_WaitLength, 2), (ushort)length);
			}
			else
			{
				BitConverter.TryWriteBytes(new Span<byte>(this.m_WaitBuffer, this.m_WaitLength, 4), length);
			}
			this.m_WaitLength += this.m_PacketSizeLength;
			stream.Seek(0, SeekOrigin.Begin);
			stream.Read(this.m_WaitBuffer, this.m_WaitLength, length);
			this.m_WaitLength += length;

			// Before the connection is made StartSend returns, and the packets wait until
			// OnConnectComplete sends them.
			this.StartSend();
		}

		/// <summary>
		/// Runs on a socket thread; each completion is posted through the service so its handler
		/// runs on the thread the service dispatches to.
		/// </summary>
		private void OnComplete(object sender, SocketAsyncEventArgs e)
		{
			switch (e.LastOperation)
			{
				case SocketAsyncOperation.Connect:
					this.Service.Dispatch(this.OnConnectComplete, e, "TChannel.Connect");
					break;
				case SocketAsyncOperation.Receive:
					this.Service.Dispatch(this.OnRecvComplete, e, "TChannel.Receive");
					break;
				case SocketAsyncOperation.Send:
					this.Service.Dispatch(this.OnSendComplete, e, "TChannel.Send");
					break;
				default:
					throw new Exception($"socket error: {e.LastOperation}");
			}
		}

		private void ConnectAsync()
		{
			this.m_OutArgs.RemoteEndPoint = this.RemoteAddress;
			// A false return means the connect finished at once and raises no Completed event, so
			// the handler is called here; receives and sends follow the same pattern.
			if (this.m_Socket.ConnectAsync(this.m_OutArgs))
			{
				return;
			}
			this.OnConnectComplete(this.m_OutArgs);
		}

		private void OnConnectComplete(object state)
		{
			if (this.m_Socket == null)
			{
				return;
			}
			SocketAsyncEventArgs e = (SocketAsyncEventArgs)state;
			if (e.SocketError != SocketError.Success)
			{
				this.OnError((int)e.SocketError);
				return;
			}

			// Cleared because m_OutArgs goes on to carry the sends.
			e.RemoteEndPoint = null;
			this.m_IsConnected = true;
			this.StartRecv();
			// Packets that Send queued before the connection existed go out here.
			this.StartSend();
		}

		private void StartRecv()
		{
			// When unread bytes fill the buffer it doubles, so the receive always has room after
			// m_RecvLength.
			if (this.m_RecvLength == this.m_RecvBuffer.Length)
			{
				Array.Resize(ref this.m_RecvBuffer, this.m_RecvBuffer.Length * 2);
			}
			// Reads append after the bytes kept from a partial packet.
			this.m_InnArgs.SetBuffer(this.m_RecvBuffer, this.m_RecvLength, this.m_RecvBuffer.Length - this.m_RecvLength);
			if (this.m_Socket.ReceiveAsync(this.m_InnArgs))
			{
				return;
			}
			this.OnRecvComplete(this.m_InnArgs);
		}

		private void OnRecvComplete(object state)
		{
			if (this.m_Socket == null)
			{
				return;
			}
			SocketAsyncEventArgs e = (SocketAsyncEventArgs)state;
			if (e.SocketError != SocketError.Success)
			{
				this.OnError((int)e.SocketError);
				return;
			}
			if (e.BytesTransferred == 0)
			{
				// The other end closed the connection.
				this.OnError(102008);
				return;
			}

			this.m_RecvLength += e.BytesTransferred;
			// False means an error or a disposal happened while parsing, and receiving stops.
			if (!this.ParsePackets())
			{
				return;
			}
			this.StartRecv();
		}

		/// <summary>
		/// Hands on every whole packet read so far and keeps the rest; false once the channel is
		/// gone.
		/// </summary>
		private bool ParsePackets()
		{
			int offset = 0;
			// Example with a 2-byte prefix and 10 bytes read: prefix 5 ends a packet at 7, which
			// goes to OnRead; from offset 7, prefix 3 would end at 12, past 10, so the loop stops
			// and the last 3 bytes move to the front with m_RecvLength 3.
			while (this.m_RecvLength - offset >= this.m_PacketSizeLength)
			{
				int length = this.m_PacketSizeLength == 2
						? BitConverter.ToUInt16(this.m_RecvBuffer, offset)
						: BitConverter.ToInt32(this.m_RecvBuffer, offset);
				// Only a 4-byte prefix can be negative.
				if (length < 0)
				{
					this.OnError(102010);
					return false;
				}
				int packetEnd = offset + this.m_PacketSizeLength + length;
				if (packetEnd > this.m_RecvLength)
				{
					int need = this.m_PacketSizeLength + length;
					// Grows the buffer so the whole packet with its prefix fits once the tail
					// moves to index 0.
					if (need > this.m_RecvBuffer.Length)
					{
						Array.Resize(ref this.m_RecvBuffer, need);
					}
					break;
				}

				MemoryStream stream = this.GetStream("message", length);
				stream.Write(this.m_RecvBuffer, offset + this.m_PacketSizeLength, length);
				stream.Seek(0, SeekOrigin.Begin);
				offset = packetEnd;
				// An exception from OnRead is logged and parsing goes on; the stream is disposed
				// either way.
				try
				{
					this.OnRead(stream);
				}
				catch (Exception exception)
				{
					Log.Error(exception);
				}
				finally
				{
					stream.Dispose();
				}
				// OnRead may have disposed the channel.
				if (this.m_Socket == null)
				{
					return false;
				}
			}

			if (offset > 0)
			{
				Buffer.BlockCopy(this.m_RecvBuffer, offset, this.m_RecvBuffer, 0, this.m_RecvLength - offset);
				this.m_RecvLength -= offset;
			}
			return true;
		}

		/// <summary>
		/// Puts what waits on the wire, unless something is on it already.
		/// </summary>
		private void StartSend()
		{
			if (!this.m_IsConnected || this.m_IsSending || this.m_WaitLength == 0)
			{
				return;
			}

			// The swap lets Send keep appending to the emptied buffer while this one is sent.
			byte[] buffer = this.m_SendBuffer;
			this.m_SendBuffer = this.m_WaitBuffer;
			this.m_WaitBuffer = buffer;
			this.m_SendLength = this.m_WaitLength;
			this.m_SendOffset = 0;
			this.m_WaitLength = 0;
			this.m_IsSending = true;
			this.SendAsync();
		}

		private void SendAsync()
		{
			this.m_OutArgs.SetBuffer(this.m_SendBuffer, this.m_SendOffset, this.m_SendLength - this.m_SendOffset);
			if (this.m_Socket.SendAsync(this.m_OutArgs))
			{
				return;
			}
			this.OnSendComplete(this.m_OutArgs);
		}

		private void OnSendComplete(object state)
		{
			if (this.m_Socket == null)
			{
				return;
			}
			SocketAsyncEventArgs e = (SocketAsyncEventArgs)state;
			if (e.SocketError != SocketError.Success)
			{
				this.OnError((int)e.SocketError);
				return;
			}
			if (e.BytesTransferred == 0)
			{
				this.OnError(102008);
				return;
			}

			// A partial send continues from m_SendOffset; the next batch is taken only once all
			// m_SendLength bytes are out.
			this.m_SendOffset += e.BytesTransferred;
			if (this.m_SendOffset < this.m_SendLength)
			{
				this.SendAsync();
				return;
			}
			this.m_IsSending = false;
			this.StartSend();
		}
	}
}
