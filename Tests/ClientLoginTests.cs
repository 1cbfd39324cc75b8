using System;
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A client's way into the game, against the built server started as AllServer (not in test
	/// mode) in a root of its own (TestServer): over the outer port it
	/// registers and logs in at the account server, logs in at the login server with the user id
	/// and token, connects to the address the login server hands out, logs in there with its
	/// cookie, gets its role and has one role command answered; a GM command is refused.
	/// </summary>
	[Collection("MainLoop")]
	public class ClientLoginTests
	{
		[Fact]
		public void AClientLogsInThroughTheLoginServerAndGetsItsRoleAndARoleCommandAnswered()
		{
			using TestServer server = new TestServer(0, 12);
			int offset = server.Offset;
			NetOuterComponent client = new NetOuterComponent();
			try
			{
				client.Awake(NetworkProtocol.TCP, 2);
				client.MessagePacker = new ProtobufPacker();
				TestClient.Dispatcher pushes = new TestClient.Dispatcher();
				client.MessageDispatcher = pushes;
				client.MultiPacketHandler = new ProtobufMultiPacket();

				string account = "c" + Guid.NewGuid().ToString("N").Substring(0, 10);
				Session login = client.Connect($"127.0.0.1:{20091 + offset}");
				Wait<A2C_Register>(login.Call(new C2A_Register { Account = account, Password = "pw" }), server);
				DData user = DData.RestoreJson(Wait<A2C_Login>(login.Call(new C2A_Login { Account = account, Password = "pw" }), server).Message).QueryData("user");
				string gameAccount = account.FormatAccount(GameChannel.None);
				DData extensions = new DData("_device", "d1", "_user", new DData(), "userId", user.QueryString("userId"), "token", user.QueryString("token"));
				L2C_Login dist = Wait<L2C_Login>(login.Call(new C2L_Login { DistId = 100001, Account = gameAccount, Version = "1.0.0", Data = extensions.ToProtoBytes() }), server);
				Assert.True(string.IsNullOrEmpty(dist.Message), dist.Message + server.Log);
				long cookie = DData.FromProtoBytes(dist.Data).QueryLong("cookie");

				Session game = client.Connect(dist.Address);
				// Only the cookie the login server handed out for this account lets it in.
				Assert.Equal("Server_Dist_CheckFailed", Wait<G2C_Login>(game.Call(new C2G_Login { Key = cookie + 1, Account = gameAccount, Version = "1.0.0" }), server).Message);
				G2C_Login entered = Wait<G2C_Login>(game.Call(new C2G_Login { Key = cookie, Account = gameAccount, Version = "1.0.0" }), server);
				Assert.True(string.IsNullOrEmpty(entered.Message), entered.Message + server.Log);
				DData entry = DData.FromProtoBytes(entered.Data);
				long actorId = entry.QueryLong("uid");
				string name = entry.QueryData("role").QueryData("fi").QueryString("n");
				Assert.Equal("N_" + RadixHelper.UID(actorId), name);

				// The role entered the world: the login notice (message 3) says it succeeded.
				Wait(() => pushes.Pushes.ContainsKey(3), server);
				Assert.True(pushes.Pushes[3][^1].QueryBoolean("succ"), server.Log);

				// The role's own info (command 1201, found by its message id) names the same role.
				G2C_Common answer = Wait<G2C_Common>(game.Call(new C2G_Common { ActorId = actorId, MsgId = 1201, Data = new DData("actorId", actorId).ToProtoBytes(), Cookie = 1 }), server);
				Assert.Equal(0, answer.Error);
				DData info = DData.FromProtoBytes(answer.Data);
				Assert.Equal(name, info.QueryData("Basic").QueryData("figure").QueryString("n"));
				// Its changes ride in the answer (_update); a command closed as an action too logs
				// an unpaired EndProcess error.
				Assert.True(info.ContainsKey("_update"));
				// Outside test mode a GM command (message 100) is refused.
				DData gm = new DData("actorId", actorId, "cmd", "item_oper", "args", new DData("type", "get"));
				answer = Wait<G2C_Common>(game.Call(new C2G_Common { ActorId = actorId, MsgId = 100, Data = gm.ToProtoBytes(), Cookie = 2 }), server);
				Assert.Equal("App_Permission_Denied", DData.FromProtoBytes(answer.Data).QueryString("_msg"));
				// The login and the command logged no error.
				Assert.DoesNotContain(" ERROR ", server.Log);
			}
			finally
			{
				client.Dispose();
			}
		}

		/// <summary>
		/// Runs the main-loop queue until the call is answered (10 s at most).
		/// </summary>
		private static T Wait<T>(ETTask<IResponse> task, TestServer server) where T: IResponse
		{
			Wait(() => task.IsCompleted, server);
			return (T)task.GetResult();
		}

		private static void Wait(Func<bool> done, TestServer server)
		{
			TestSetup.RunMainLoop(done);
			Assert.True(done(), server.Log);
		}
	}
}
