/*
 * Runs real TCP and WebSocket sessions on loopback between two NetworkComponents, one listening
 * and one connecting, each with an echo dispatcher. Wait pumps results through the main-loop
 * queue. The tests cover RpcId matching, splitting of large messages, an unknown opcode, a refused
 * connection and the login message serializer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Socket callbacks come back through the one main-loop queue, so these run alone.
	/// </summary>
	[CollectionDefinition("MainLoop", DisableParallelization = true)]
	public class MainLoopCollection
	{
	}

	/// <summary>
	/// Shares the MainLoop collection, so it never runs alongside the other classes in it.
	/// </summary>
	[Collection("MainLoop")]
	public class NetworkTests
	{
		/// <summary>
		/// Takes every session without auth.
		/// </summary>
		private class LoopbackNetwork: NetworkComponent
		{
			/// <summary>
			/// Accepting every check and doing nothing in WaitAuth keeps a new session open without
			/// an auth step.
			/// </summary>
			public override bool Auth(int id, long time, string checksum) => true;

			protected override void WaitAuth(Session session)
			{
			}
		}

		/// <summary>
		/// Answers a request with its Data; the multi-packet parts go to their handlers, as the
		/// message dispatcher would send them.
		/// </summary>
		private class EchoDispatcher: IMessageDispatcher
		{
			public void Dispatch(Session session, ushort opcode, object message)
			{
				switch (message)
				{
					case InnerRequest request:
						// Copying RpcId lets the calling session match the reply to its pending
						// call.
						session.Reply(new InnerResponse { RpcId = request.RpcId, Data = request.Data });
						break;
					case C2L_Login login:
						session.Reply(new L2C_Login { RpcId = login.RpcId, Data = login.Data });
						break;
					// The switch ignores any other message type, so no reply is sent for it.
					case RPC_MultiPacketHead _:
						new RPC_MultiPacketHeadHandler().Handle(session, message);
						break;
					case RPC_MultiPacketBody _:
						new RPC_MultiPacketBodyHandler().Handle(session, message);
						break;
				}
			}
		}

		static NetworkTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Session).Assembly);
			// The opcode table is loaded only when no instance exists yet.
			if (OpcodeTypeComponent.Instance == null)
			{
				new OpcodeTypeComponent().Load();
			}
		}

		private static int FreePort()
		{
			// Port 0 lets the OS choose a free port; the listener stops at once so the test
			// network can bind that port.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// A listening network and a connecting one, both with the given packer and packet length.
		/// </summary>
		private static (LoopbackNetwork server, LoopbackNetwork client, string address) Pair(NetworkProtocol protocol, IMessagePacker packer, int packetSizeLength)
		{
			int port = FreePort();
			LoopbackNetwork server = new LoopbackNetwork();
			LoopbackNetwork client = new LoopbackNetwork();
			string address;
			// TCP listens on an endpoint and dials host:port; the WebSocket server takes an http
			// prefix and the client dials the matching ws URL.
			if (protocol == NetworkProtocol.TCP)
			{
				server.Awake(protocol, new IPEndPoint(IPAddress.Loopback, port), packetSizeLength);
				address = $"127.0.0.1:{port}";
			}
			else
			{
				server.Awake(protocol, $"http://127.0.0.1:{port}/", packetSizeLength);
				address = $"ws://127.0.0.1:{port}/";
			}
			client.Awake(protocol, packetSizeLength);
			foreach (LoopbackNetwork network in new[] { server, client })
			{
				network.MessagePacker = packer;
				network.MessageDispatcher = new EchoDispatcher();
				network.MultiPacketHandler = new ProtobufMultiPacket();
			}
			return (server, client, address);
		}

		/// <summary>
		/// Runs the main-loop queue until the task ends (10 s at most) and returns its result.
		/// </summary>
		private static IResponse Wait(ETTask<IResponse> task)
		{
			TestSetup.RunMainLoop(() => task.IsCompleted);
			return task.GetResult();
		}

		[Theory]
		[InlineData(NetworkProtocol.TCP)]
		[InlineData(NetworkProtocol.WebSocket)]
		public void CallGetsTheReplyThatCarriesItsRpcIdOverLoopback(NetworkProtocol protocol)
		{
			var (server, client, address) = Pair(protocol, new MongoPacker(), 4);
			try
			{
				Session session = client.Create(address);
				ETTask<IResponse> first = session.Call(new InnerRequest { MsgId = 1, Data = new byte[] { 1 } });
				ETTask<IResponse> second = session.Call(new InnerRequest { MsgId = 2, Data = new byte[] { 2 } });

				// The second call is waited for first; each reply still reaches its own call
				// because it carries its RpcId.
				Assert.Equal(new byte[] { 2 }, ((InnerResponse)Wait(second)).Data);
				Assert.Equal(new byte[] { 1 }, ((InnerResponse)Wait(first)).Data);
			}
			finally
			{
				server.Dispose();
				client.Dispose();
			}
		}

		[Fact]
		public void MessagesLongerThanATwoBytePacketAreSplitAndJoinedBothWays()
		{
			// A two-byte length field caps one packet at 65535 bytes, so 200 000 bytes must be
			// split; the 7 in the last byte checks that the tail survives rejoining.
			var (server, client, address) = Pair(NetworkProtocol.TCP, new ProtobufPacker(), 2);
			try
			{
				byte[] data = new byte[200_000];
				data[199_999] = 7;
				IResponse response = Wait(client.Create(address).Call(new C2L_Login { Data = data }));

				Assert.Equal(data, ((L2C_Login)response).Data);
			}
			finally
			{
				server.Dispose();
				client.Dispose();
			}
		}

		[Fact]
		public void UnknownOpcodeClosesTheSessionAndFailsThePendingCall()
		{
			var (server, client, address) = Pair(NetworkProtocol.TCP, new MongoPacker(), 4);
			try
			{
				Session session = client.Create(address);
				MemoryStream stream = new MemoryStream();
				// Opcode 65000 is written raw with WriteToStream and sent with Send, so the server
				// receives a message under an unknown opcode.
				session.WriteToStream(65000, new InnerRequest(), stream);
				session.Send(stream);
				ETTask<IResponse> call = session.Call(new InnerRequest());

				Assert.Throws<RpcException>(() => Wait(call));
				Assert.True(session.IsDisposed);
			}
			finally
			{
				server.Dispose();
				client.Dispose();
			}
		}

		[Fact]
		public void CallToAClosedPortFailsWithTheSocketError()
		{
			var (server, client, _) = Pair(NetworkProtocol.TCP, new MongoPacker(), 4);
			try
			{
				RpcException e = Assert.Throws<RpcException>(() =>
				{
					// A second FreePort gives a port nobody listens on, so the connection is
					// refused and its socket error reaches the RpcException.
					Session session = client.Create($"127.0.0.1:{FreePort()}");
					return Wait(session.Call(new InnerRequest()));
				});
				Assert.Equal((int)SocketError.ConnectionRefused, e.Error);
			}
			finally
			{
				server.Dispose();
				client.Dispose();
			}
		}

		[Fact]
		public void LoginRequestRoundTripsThroughItsSerializerAndReplacesData()
		{
			var sent = new C2L_Login { RpcId = 7, DistId = 3, Account = "abc", Version = "1.0", Client = 2, Reconnect = true, Data = new byte[] { 1, 2, 3 } };
			byte[] bytes = ProtobufHelper.ToBytes(sent);

			// Starting from Data {9} shows that FromBytes replaces the byte array rather than
			// keeping it.
			var got = new C2L_Login { Data = new byte[] { 9 } };
			ProtobufHelper.FromBytes(got, bytes, 0, bytes.Length);

			Assert.Equal((7, 3, "abc", "1.0", 2, true), (got.RpcId, got.DistId, got.Account, got.Version, got.Client, got.Reconnect));
			Assert.Equal(new byte[] { 1, 2, 3 }, got.Data);
		}
	}
}
