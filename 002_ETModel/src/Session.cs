using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace ETModel
{
	/// <summary>
	/// One connection as its network sees it: sends messages with their opcodes, matches replies
	/// to calls by RpcId and hands every other message to the network's dispatcher.
	/// </summary>
	public sealed class Session: Entity
	{
		/// <summary>
		/// Bytes in front of each body: the opcode, little-endian.
		/// </summary>
		private const int OpcodeLength = 2;

		private static int s_RpcId;

		private readonly Dictionary<int, ETTask<IResponse>> m_RequestCallbacks = new Dictionary<int, ETTask<IResponse>>();

		public AChannel Channel { get; private set; }

		public NetworkComponent Network { get; private set; }

		/// <summary>
		/// Why the session ended: a socket error, or a code set before disposing it. Pending calls
		/// fail with it.
		/// </summary>
		public int Error { get; set; }

		/// <summary>
		/// The message being joined from several packets, if any.
		/// </summary>
		public MultiPackets MultiPackets;

		public IPEndPoint RemoteAddress => this.Channel?.RemoteAddress;

		public void Awake(AChannel channel)
		{
			this.Network = this.GetParent<NetworkComponent>();
			this.Channel = channel;
			this.Error = 0;
			long id = this.Id;
			channel.ErrorCallback += (c, e) =>
			{
				this.Error = e;
				this.Network?.Remove(id);
			};
			channel.ReadCallback += this.OnRead;
		}

		public void Start()
		{
			this.Channel.Start();
		}

		protected override void OnDisposed()
		{
			// The network drops it first, while RemoteAddress still answers.
			this.Network?.Remove(this.Id);
			base.OnDisposed();

			int error = this.Error == 0 ? 102008 : this.Error;
			if (this.m_RequestCallbacks.Count > 0)
			{
				ETTask<IResponse>[] tasks = new ETTask<IResponse>[this.m_RequestCallbacks.Count];
				this.m_RequestCallbacks.Values.CopyTo(tasks, 0);
				this.m_RequestCallbacks.Clear();
				foreach (ETTask<IResponse> task in tasks)
				{
					task.SetException(new RpcException(error, $"session closed: {this.RemoteAddress}"));
				}
			}

			this.MultiPackets?.Dispose();
			this.MultiPackets = null;
			this.Channel?.Service?.Remove(this.Channel.Id);
			this.Channel = null;
			this.Network = null;
		}

		/// <summary>
		/// Reads one packet: the opcode, then the body. A packet that can't be read closes the
		/// session with error 102010. The stream stays the caller's.
		/// </summary>
		public void OnRead(MemoryStream memoryStream)
		{
			if (this.IsDisposed)
			{
				return;
			}

			ushort opcode = 0;
			object message;
			try
			{
				opcode = BitConverter.ToUInt16(memoryStream.GetBuffer(), 0);
				Type type = OpcodeTypeComponent.Instance.GetType(opcode);
				if (type == null)
				{
					throw new Exception($"unknown opcode {opcode}");
				}
				memoryStream.Seek(OpcodeLength, SeekOrigin.Begin);
				message = this.Network.MessagePacker.DeserializeFrom(type, memoryStream);
			}
			catch (Exception e)
			{
				Log.Error($"bad packet({opcode}) from {this.RemoteAddress}: {e}");
				this.Error = 102010;
				this.Network.Remove(this.Id);
				return;
			}

			if (message is IResponse response)
			{
				if (this.m_RequestCallbacks.TryGetValue(response.RpcId, out ETTask<IResponse> task))
				{
					this.m_RequestCallbacks.Remove(response.RpcId);
					task.SetResult(response);
				}
				return;
			}

			this.Network.MessageDispatcher.Dispatch(this, opcode, message);
		}

		/// <summary>
		/// Sends the request with a new RpcId; the task ends with the reply that carries it back,
		/// or with an RpcException when the session closes first.
		/// </summary>
		public ETTask<IResponse> Call(IRequest request, bool silent = false)
		{
			if (this.IsDisposed)
			{
				throw new RpcException(this.Error == 0 ? 102008 : this.Error, $"session closed: {request.GetType().Name}");
			}

			int rpcId = ++s_RpcId;
			ETTask<IResponse> task = ETTask<IResponse>.Create(true);
			this.m_RequestCallbacks[rpcId] = task;
			request.RpcId = rpcId;
			this.Send(request, silent);
			return task;
		}

		/// <summary>
		/// Sends the reply; the handler has left the request's RpcId on it.
		/// </summary>
		public void Reply(IResponse message)
		{
			this.Send(message);
		}

		/// <summary>
		/// Dropped once the session is closed. A silent message is left out of the trace.
		/// </summary>
		public void Send(IMessage message, bool silent = false)
		{
			if (this.IsDisposed)
			{
				return;
			}

			ushort opcode = OpcodeTypeComponent.Instance.GetOpcode(message.GetType());
			if (!silent)
			{
				Log.Debug($"send {message.GetType().Name}({opcode}) to {this.RemoteAddress}");
			}

			MemoryStream stream = this.Channel.Stream;
			this.WriteToStream(opcode, message, stream);
			int maxLength = this.Network.MaxPacketLength;
			if (stream.Length > maxLength && this.Network.MultiPacketHandler != null)
			{
				this.Network.MultiPacketHandler.Send(this, stream, maxLength);
			}
			else
			{
				this.Send(stream);
			}
		}

		/// <summary>
		/// Sends the stream's bytes as one packet, as they are.
		/// </summary>
		public void Send(MemoryStream stream)
		{
			if (this.IsDisposed)
			{
				return;
			}
			this.Channel.Send(stream);
		}

		/// <summary>
		/// Fills the stream with one packet, the opcode and then the body; what it held is lost.
		/// </summary>
		public void WriteToStream(ushort opcode, object message, MemoryStream stream)
		{
			stream.Seek(0, SeekOrigin.Begin);
			stream.SetLength(0);
			stream.WriteByte((byte)opcode);
			stream.WriteByte((byte)(opcode >> 8));
			this.Network.MessagePacker.SerializeTo(message, stream);
		}

		/// <summary>
		/// Closes the session after the given time, so that what was sent last still goes out;
		/// nothing more happens if it is closed before.
		/// </summary>
		public void ToBeClose(long millisecond)
		{
			long instanceId = this.InstanceId;
			Task.Delay(TimeSpan.FromMilliseconds(millisecond)).ContinueWith(_ =>
			{
				OneThreadSynchronizationContext.Instance.Post(() =>
				{
					if (this.InstanceId == instanceId)
					{
						this.Dispose();
					}
				});
			});
		}
	}
}
