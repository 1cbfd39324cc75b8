using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
	/// The built server started as AllServer in a root of its own: every port of the shipped server
	/// rows moved onto free ones (Config.local), its stores in a Redis database of its own, where
	/// district 100001 is open (a new district is closed to registration until an operator opens it).
	/// </summary>
	internal sealed class TestServer: IDisposable
	{
		private const string Port = @"\b20\d{3}\b";

		public readonly int Offset;

		private readonly string root;

		private readonly Process process;

		private readonly StringBuilder output = new StringBuilder();

		static TestServer()
		{
			Game.EventSystem.Add("ETModel", typeof(Session).Assembly);
			if (OpcodeTypeComponent.Instance == null)
			{
				new OpcodeTypeComponent().Load();
			}
			// The value types that answers carry (a fight's result lists its DamageInfo, a board its
			// members), registered by
			// their index as the server registers them.
			foreach (Type type in typeof(ETHotfix.DamageInfo).Assembly.GetTypes().Concat(typeof(Session).Assembly.GetTypes()))
			{
				foreach (JsonBinaryAttribute attribute in type.GetCustomAttributes(typeof(JsonBinaryAttribute), false))
				{
					Serializer.Provider.Register(type, attribute.Index);
				}
			}
		}

		public TestServer(int mode, int dbNo, bool restart = false)
		{
			string repo = TestSetup.RepoRoot();
			this.root = Path.Combine(Path.GetTempPath(), "TestServer-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(this.root, "Bin"));
			foreach (string file in new[] { "Hotfix.dll", "Hotfix.pdb", "App.config" })
			{
				File.Copy(Path.Combine(repo, "Bin", file), Path.Combine(this.root, "Bin", file));
			}
			Directory.CreateSymbolicLink(Path.Combine(this.root, "Config"), Path.Combine(repo, "Config"));
			string cluster = Path.Combine(this.root, "Config.local", "Cluster");
			Directory.CreateDirectory(cluster);
			this.Offset = FreeOffset(Directory.GetFiles(Path.Combine(repo, "Config", "Cluster"), "*ServerConfig.json"));
			foreach (string file in Directory.GetFiles(Path.Combine(repo, "Config", "Cluster"), "*ServerConfig.json"))
			{
				File.WriteAllText(Path.Combine(cluster, Path.GetFileName(file)), Regex.Replace(File.ReadAllText(file), Port, m => (int.Parse(m.Value) + this.Offset).ToString()));
			}
			File.WriteAllText(Path.Combine(cluster, "RedisConfig.json"),
				File.ReadAllText(Path.Combine(repo, "Config", "Cluster", "RedisConfig.json")).Replace("\"dbNo\": 0", $"\"dbNo\": {dbNo}"));
			// A run starts from an empty database, as a new server's does (an earlier run's shifted
			// clock left its schedules' times there); a restart keeps what the server before it saved.
			if (!restart)
			using (Process flush = Process.Start("redis-cli", $"-h 127.0.0.1 -p 6379 -n {dbNo} flushdb"))
			{
				flush.WaitForExit();
			}
			Redis.Register("Dist", new RedisConfig { Type = "Dist", Host = "127.0.0.1", Port = 6379, DbNo = dbNo, PoolSize = 4 });
			ETTask saved = Redis.SaveDists(new DData("100001", new DData("id", 100001, "d", false, "l", 2000)));
			TestSetup.RunMainLoop(() => saved.IsCompleted);
			saved.GetResult();

			var start = new ProcessStartInfo("dotnet", $"{Path.Combine(repo, "Bin", "Model.dll")} --appType=AllServer --appId=1 --mode={mode}")
			{
				WorkingDirectory = Path.Combine(this.root, "Bin"),
				RedirectStandardOutput = true,
			};
			this.process = Process.Start(start);
			this.process.OutputDataReceived += (_, e) => { lock (this.output) this.output.AppendLine(e.Data); };
			this.process.BeginOutputReadLine();
			DateTime deadline = DateTime.UtcNow.AddSeconds(60);
			while (DateTime.UtcNow < deadline && !this.Log.Contains("服务器初始化完毕"))
			{
				Thread.Sleep(200);
			}
			Assert.True(this.Log.Contains("服务器初始化完毕"), this.Log);
		}

		/// <summary>
		/// What the server has logged so far.
		/// </summary>
		public string Log
		{
			get
			{
				lock (this.output) return this.output.ToString();
			}
		}

		/// <summary>
		/// A port of the shipped server rows (its inner, outer, telnet or HTTP port) as this run moved it.
		/// </summary>
		public int MovedPort(int basePort) => basePort + this.Offset;

		/// <summary>
		/// A new account registered at the account server, whose new role is logged into the world.
		/// </summary>
		public TestClient Login() => new TestClient(this);

		/// <summary>
		/// This server's clock moved to the given time, through a role of its own, before the roles
		/// that a test then logs in.
		/// </summary>
		public void ShiftTo(long time)
		{
			using TestClient first = this.Login();
			first.Gm("shift_time", new DData("value", time - DateMgr.Game.Now));
		}

		/// <summary>
		/// The role of an account that a client registered before, logged into the world again.
		/// </summary>
		public TestClient Login(string account) => new TestClient(this, account);

		public void Dispose()
		{
			this.process.Kill(true);
			this.process.WaitForExit();
			// Every test server is app 1 on the same database, and an id is its second, app id and a
			// sequence: the next server's ids start in a later second, so none of them repeats one.
			System.Threading.Thread.Sleep(1100);
			Directory.Delete(Path.Combine(this.root, "Config"));
			Directory.Delete(this.root, true);
		}

		/// <summary>
		/// An offset that moves every port of the shipped server rows, and the telnet port above
		/// each outer port, onto free ports below the range handed out for outgoing connections.
		/// </summary>
		internal static int FreeOffset(string[] rows)
		{
			var ports = new List<int>();
			foreach (string file in rows)
			{
				foreach (Match match in Regex.Matches(File.ReadAllText(file), Port))
				{
					ports.Add(int.Parse(match.Value));
					ports.Add(int.Parse(match.Value) + 1);
				}
			}
			Random random = new Random();
			while (true)
			{
				int offset = random.Next(5000, 11000);
				try
				{
					foreach (int port in ports.Distinct())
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
	}

	/// <summary>
	/// The AllServer in test mode (GM commands allowed) that the job tests share, started once a test run.
	/// </summary>
	public sealed class ServerFixture: IDisposable
	{
		internal readonly TestServer Server = new TestServer(2, 13);

		public string Log => this.Server.Log;

		public int MovedPort(int basePort) => this.Server.MovedPort(basePort);

		public TestClient Login() => this.Server.Login();

		public void Dispose() => this.Server.Dispose();
	}

	[CollectionDefinition("Server")]
	public class ServerCollection: ICollectionFixture<ServerFixture>
	{
	}

	/// <summary>
	/// A player's client: registers and logs in at the account server, at the login server with the
	/// user id and token, enters the game server with its cookie, then sends role commands (C2G_Common)
	/// and keeps the server's pushes.
	/// </summary>
	public sealed class TestClient: IDisposable
	{
		/// <summary>
		/// Keeps the server's pushes by message id; joins split messages, as the message dispatcher would.
		/// </summary>
		internal class Dispatcher: IMessageDispatcher
		{
			public readonly Dictionary<int, List<DData>> Pushes = new Dictionary<int, List<DData>>();

			public void Dispatch(Session session, ushort opcode, object message)
			{
				switch (message)
				{
					case G2C_CommonM push:
						if (!this.Pushes.TryGetValue(push.MsgId, out List<DData> pushes))
						{
							this.Pushes[push.MsgId] = pushes = new List<DData>();
						}
						pushes.Add(DData.FromProtoBytes(push.Data));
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

		public readonly long ActorId;

		public readonly string Account;

		/// <summary>
		/// The game login's answer: the role and its data.
		/// </summary>
		public readonly DData Entry;

		private readonly TestServer server;

		private readonly NetOuterComponent network = new NetOuterComponent();

		private readonly Dispatcher dispatcher = new Dispatcher();

		private readonly Session game;

		private readonly int logMark;

		private int cookie = 1;

		internal TestClient(TestServer server, string account = null)
		{
			this.server = server;
			this.logMark = server.Log.Length;
			this.network.Awake(NetworkProtocol.TCP, 2);
			this.network.MessagePacker = new ProtobufPacker();
			this.network.MessageDispatcher = this.dispatcher;
			this.network.MultiPacketHandler = new ProtobufMultiPacket();

			this.Account = account ??= "t" + Guid.NewGuid().ToString("N").Substring(0, 10);
			Session login = this.network.Connect($"127.0.0.1:{server.MovedPort(20091)}");
			this.Call<A2C_Register>(login, new C2A_Register { Account = account, Password = "pw" });
			DData user = DData.RestoreJson(this.Call<A2C_Login>(login, new C2A_Login { Account = account, Password = "pw" }).Message).QueryData("user");
			string gameAccount = account.FormatAccount(GameChannel.None);
			DData extensions = new DData("_device", "d1", "_user", new DData(), "userId", user.QueryString("userId"), "token", user.QueryString("token"));
			L2C_Login dist = this.Call<L2C_Login>(login, new C2L_Login { DistId = 100001, Account = gameAccount, Version = "1.0.0", Data = extensions.ToProtoBytes() });
			Assert.True(string.IsNullOrEmpty(dist.Message), dist.Message);
			this.game = this.network.Connect(dist.Address);
			G2C_Login entered = this.Call<G2C_Login>(this.game, new C2G_Login { Key = DData.FromProtoBytes(dist.Data).QueryLong("cookie"), Account = gameAccount, Version = "1.0.0" });
			Assert.True(string.IsNullOrEmpty(entered.Message), entered.Message);
			this.Entry = DData.FromProtoBytes(entered.Data);
			this.ActorId = this.Entry.QueryLong("uid");
			// The login notice (message 3) says the role entered the world.
			Assert.True(this.Push(3).QueryBoolean("succ"), this.NewLog());
		}

		/// <summary>
		/// Sends a role command; its answer carries no error. Gives back the answer's data.
		/// </summary>
		public DData Command(int msgId, DData args = null, bool withActorId = true)
		{
			G2C_Common answer = this.Send(msgId, args, withActorId);
			DData data = answer.Data == null ? new DData() : DData.FromProtoBytes(answer.Data);
			Assert.True(answer.Error == 0 && !data.ContainsKey("_err"), $"{msgId}: {answer.Error} {data}");
			return data;
		}

		/// <summary>
		/// Sends a role command that the server refuses; gives back the error's message.
		/// </summary>
		public string Refused(int msgId, DData args = null, bool withActorId = true)
		{
			G2C_Common answer = this.Send(msgId, args, withActorId);
			DData data = answer.Data == null ? new DData() : DData.FromProtoBytes(answer.Data);
			Assert.True(data.ContainsKey("_err"), $"{msgId} answered {data}");
			return data.QueryString("_msg");
		}

		/// <summary>
		/// A GM command (message 100) on this role: the GM command class's name and its args.
		/// </summary>
		public DData Gm(string cmd, DData args) => this.Command(100, new DData("cmd", cmd, "args", args));

		/// <summary>
		/// The latest push of a message id (that matches, if a match is given), waited for (10 s at
		/// most) and taken with every push of the id before it, so that the next call waits for a new one.
		/// </summary>
		public DData Push(int msgId, Func<DData, bool> match = null)
		{
			match ??= _ => true;
			TestSetup.RunMainLoop(() => this.dispatcher.Pushes.TryGetValue(msgId, out List<DData> pushes) && pushes.Any(match));
			DData push = this.dispatcher.Pushes.Remove(msgId, out List<DData> taken) ? taken.LastOrDefault(match) : null;
			Assert.True(push != null, $"no push {msgId}");
			return push;
		}

		/// <summary>
		/// The server logged no error since this client logged in.
		/// </summary>
		public void AssertNoError()
		{
			string log = this.NewLog();
			int at = log.IndexOf(" ERROR ", StringComparison.Ordinal);
			Assert.True(at < 0, at < 0 ? null : log.Substring(at, Math.Min(3000, log.Length - at)));
		}

		public void Dispose() => this.network.Dispose();

		private string NewLog() => this.server.Log.Substring(this.logMark);

		private G2C_Common Send(int msgId, DData args, bool withActorId = true)
		{
			args ??= new DData();
			// Commands whose args are keyed by ids alone (quick quality: iid to its materials) are sent without it.
			if (withActorId && !args.ContainsKey("actorId"))
			{
				args["actorId"] = this.ActorId;
			}
			return this.Call<G2C_Common>(this.game, new C2G_Common { ActorId = this.ActorId, MsgId = msgId, Data = args.ToProtoBytes(), Cookie = ++this.cookie });
		}

		private T Call<T>(Session session, IRequest request) where T: IResponse
		{
			ETTask<IResponse> task = session.Call(request);
			TestSetup.RunMainLoop(() => task.IsCompleted);
			Assert.True(task.IsCompleted, $"{request.GetType().Name} unanswered\n{this.NewLog()}");
			return (T)task.GetResult();
		}
	}
}
