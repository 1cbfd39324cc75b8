using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A client's way into the game, against the built server started as AllServer in a root of
	/// its own (ports that no other run uses, through Config.local): over the outer port it
	/// registers and logs in at the account server, logs in at the login server with the user id
	/// and token, connects to the address the login server hands out, logs in there with its
	/// cookie, gets its role and has one role command answered.
	/// </summary>
	[Collection("MainLoop")]
	public class ClientLoginTests
	{
		/// <summary>
		/// Keeps the server's pushes by message id; joins split messages, as the message
		/// dispatcher would.
		/// </summary>
		private class ClientDispatcher: IMessageDispatcher
		{
			public readonly Dictionary<int, DData> Pushes = new Dictionary<int, DData>();

			public void Dispatch(Session session, ushort opcode, object message)
			{
				switch (message)
				{
					case G2C_CommonM push:
						this.Pushes[push.MsgId] = DData.FromProtoBytes(push.Data);
						break;
					case RPC_MultiPacketHead _:
						new RPC_MultiPacketHeadHandler().Handle(session, message);
						break;
					case RPC_MultiPacketBody _:
						new RPC_MultiPacketBodyHandler().Handle(session, message);
						break;
				}
			}
		}

		private const int DbNo = 12;

		private const string Port = @"\b20\d{3}\b";

		static ClientLoginTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Session).Assembly);
			if (OpcodeTypeComponent.Instance == null)
			{
				new OpcodeTypeComponent().Load();
			}
		}

		[Fact]
		public void AClientLogsInThroughTheLoginServerAndGetsItsRoleAndARoleCommandAnswered()
		{
			string repo = TestSetup.RepoRoot();
			string root = Path.Combine(Path.GetTempPath(), "ClientLoginTests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "Bin"));
			foreach (string file in new[] { "Hotfix.dll", "Hotfix.pdb", "App.config" })
			{
				File.Copy(Path.Combine(repo, "Bin", file), Path.Combine(root, "Bin", file));
			}
			Directory.CreateSymbolicLink(Path.Combine(root, "Config"), Path.Combine(repo, "Config"));
			string cluster = Path.Combine(root, "Config.local", "Cluster");
			Directory.CreateDirectory(cluster);
			// Every port of the server rows moved by one offset, where this run binds only free ones.
			int offset = FreeOffset(repo);
			foreach (string file in Directory.GetFiles(Path.Combine(repo, "Config", "Cluster"), "*ServerConfig.json"))
			{
				File.WriteAllText(Path.Combine(cluster, Path.GetFileName(file)), Regex.Replace(File.ReadAllText(file), Port, m => (int.Parse(m.Value) + offset).ToString()));
			}
			// Every store of this run in a database of its own, where district 100001 is open
			// (a new district is closed to registration until an operator opens it).
			File.WriteAllText(Path.Combine(cluster, "RedisConfig.json"),
				File.ReadAllText(Path.Combine(repo, "Config", "Cluster", "RedisConfig.json")).Replace("\"dbNo\": 0", $"\"dbNo\": {DbNo}"));
			Redis.Register("Dist", new RedisConfig { Type = "Dist", Host = "127.0.0.1", Port = 6379, DbNo = DbNo, PoolSize = 4 });
			ETTask saved = Redis.SaveDists(new DData("100001", new DData("id", 100001, "d", false, "l", 2000)));
			TestSetup.RunMainLoop(() => saved.IsCompleted);
			saved.GetResult();

			var start = new ProcessStartInfo("dotnet", $"{Path.Combine(repo, "Bin", "Model.dll")} --appType=AllServer --appId=1")
			{
				WorkingDirectory = Path.Combine(root, "Bin"),
				RedirectStandardOutput = true,
			};
			var output = new StringBuilder();
			using Process server = Process.Start(start);
			server.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
			server.BeginOutputReadLine();
			NetOuterComponent client = new NetOuterComponent();
			try
			{
				DateTime deadline = DateTime.UtcNow.AddSeconds(60);
				while (DateTime.UtcNow < deadline && !Log(output).Contains("服务器初始化完毕"))
				{
					Thread.Sleep(200);
				}
				client.Awake(NetworkProtocol.TCP, 2);
				client.MessagePacker = new ProtobufPacker();
				ClientDispatcher pushes = new ClientDispatcher();
				client.MessageDispatcher = pushes;
				client.MultiPacketHandler = new ProtobufMultiPacket();

				string account = "c" + Guid.NewGuid().ToString("N").Substring(0, 10);
				Session login = client.Connect($"127.0.0.1:{20091 + offset}");
				Wait<A2C_Register>(login.Call(new C2A_Register { Account = account, Password = "pw" }), output);
				DData user = DData.RestoreJson(Wait<A2C_Login>(login.Call(new C2A_Login { Account = account, Password = "pw" }), output).Message).QueryData("user");
				string gameAccount = account.FormatAccount(GameChannel.None);
				DData extensions = new DData("_device", "d1", "_user", new DData(), "userId", user.QueryString("userId"), "token", user.QueryString("token"));
				L2C_Login dist = Wait<L2C_Login>(login.Call(new C2L_Login { DistId = 100001, Account = gameAccount, Version = "1.0.0", Data = extensions.ToProtoBytes() }), output);
				Assert.True(string.IsNullOrEmpty(dist.Message), dist.Message + Log(output));
				long cookie = DData.FromProtoBytes(dist.Data).QueryLong("cookie");

				Session game = client.Connect(dist.Address);
				// Only the cookie the login server handed out for this account lets it in.
				Assert.Equal("Server_Dist_CheckFailed", Wait<G2C_Login>(game.Call(new C2G_Login { Key = cookie + 1, Account = gameAccount, Version = "1.0.0" }), output).Message);
				G2C_Login entered = Wait<G2C_Login>(game.Call(new C2G_Login { Key = cookie, Account = gameAccount, Version = "1.0.0" }), output);
				Assert.True(string.IsNullOrEmpty(entered.Message), entered.Message + Log(output));
				DData entry = DData.FromProtoBytes(entered.Data);
				long actorId = entry.QueryLong("uid");
				string name = entry.QueryData("role").QueryData("fi").QueryString("n");
				Assert.Equal("N_" + RadixHelper.UID(actorId), name);

				// The role entered the world: the login notice (message 3) says it succeeded.
				Wait(() => pushes.Pushes.ContainsKey(3), output);
				Assert.True(pushes.Pushes[3].QueryBoolean("succ"), Log(output));

				// The role's own info (command 1201, found by its message id) names the same role.
				G2C_Common answer = Wait<G2C_Common>(game.Call(new C2G_Common { ActorId = actorId, MsgId = 1201, Data = new DData("actorId", actorId).ToProtoBytes(), Cookie = 1 }), output);
				Assert.Equal(0, answer.Error);
				DData info = DData.FromProtoBytes(answer.Data);
				Assert.Equal(name, info.QueryData("Basic").QueryData("figure").QueryString("n"));
				// Its changes ride in the answer (_update); a command closed as an action too logs
				// an unpaired EndProcess error.
				Assert.True(info.ContainsKey("_update"));
				// The login and the command logged no error.
				Assert.DoesNotContain(" ERROR ", Log(output));
			}
			finally
			{
				client.Dispose();
				server.Kill(true);
				server.WaitForExit();
				Directory.Delete(Path.Combine(root, "Config"));
				Directory.Delete(root, true);
			}
		}

		private static string Log(StringBuilder output)
		{
			lock (output) return output.ToString();
		}

		/// <summary>
		/// An offset that moves every port of the shipped server rows (and the telnet port, one
		/// above the game server's outer port) onto free ports, below the range the system hands out
		/// for outgoing connections.
		/// </summary>
		private static int FreeOffset(string repo)
		{
			var ports = new List<int> { 20092 };
			foreach (string file in Directory.GetFiles(Path.Combine(repo, "Config", "Cluster"), "*ServerConfig.json"))
			{
				foreach (Match match in Regex.Matches(File.ReadAllText(file), Port))
				{
					ports.Add(int.Parse(match.Value));
				}
			}
			Random random = new Random();
			while (true)
			{
				int offset = random.Next(5000, 11000);
				try
				{
					foreach (int port in ports)
					{
						TcpListener listener = new TcpListener(IPAddress.Any, port + offset);
						listener.Start();
						listener.Stop();
					}
					return offset;
				}
				catch (SocketException)
				{
				}
			}
		}

		/// <summary>
		/// Runs the main-loop queue until the call is answered (10 s at most).
		/// </summary>
		private static T Wait<T>(ETTask<IResponse> task, StringBuilder output) where T: IResponse
		{
			Wait(() => task.IsCompleted, output);
			return (T)task.GetResult();
		}

		private static void Wait(Func<bool> done, StringBuilder output)
		{
			TestSetup.RunMainLoop(done);
			Assert.True(done(), Log(output));
		}
	}
}
