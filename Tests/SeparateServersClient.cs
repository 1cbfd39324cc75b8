using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The built server as separate processes, one role each, in a root of its own: every port of
	/// the shipped server rows (and each role's telnet port) moved onto free ones (Config.local),
	/// the stores in Redis database 14, each process with its own temp root. The ManagerServer
	/// starts first (the others sync their lists from it), the rest together; district 100001 is
	/// opened through the manager's web admin, as an operator opens it.
	/// </summary>
	public sealed class SeparateServers: IDisposable
	{
		private const string Port = @"\b20\d{3}\b";

		public static readonly string[] Roles =
		{
			"Manager", "Mongo", "Dist", "Account", "Proxy", "Center", "Charge", "Login", "Region", "Cross", "Battle", "Game",
		};

		public readonly int Offset;

		private readonly string root;

		private readonly Dictionary<string, (Process process, StringBuilder output)> processes = new Dictionary<string, (Process, StringBuilder)>();

		static SeparateServers()
		{
			Game.EventSystem.Add("ETModel", typeof(Session).Assembly);
			if (OpcodeTypeComponent.Instance == null)
			{
				new OpcodeTypeComponent().Load();
			}
		}

		public SeparateServers()
		{
			string repo = TestSetup.RepoRoot();
			this.root = Path.Combine(Path.GetTempPath(), "SeparateServers-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(this.root, "Bin"));
			foreach (string file in new[] { "Hotfix.dll", "Hotfix.pdb", "App.config" })
			{
				File.Copy(Path.Combine(repo, "Bin", file), Path.Combine(this.root, "Bin", file));
			}
			Directory.CreateSymbolicLink(Path.Combine(this.root, "Config"), Path.Combine(repo, "Config"));
			string cluster = Path.Combine(this.root, "Config.local", "Cluster");
			Directory.CreateDirectory(cluster);
			string[] rows = Directory.GetFiles(Path.Combine(repo, "Config", "Cluster"), "*ServerConfig.json");
			this.Offset = TestServer.FreeOffset(rows);
			foreach (string file in rows)
			{
				File.WriteAllText(Path.Combine(cluster, Path.GetFileName(file)), Regex.Replace(File.ReadAllText(file), Port, m => (int.Parse(m.Value) + this.Offset).ToString()));
			}
			File.WriteAllText(Path.Combine(cluster, "RedisConfig.json"),
				File.ReadAllText(Path.Combine(repo, "Config", "Cluster", "RedisConfig.json")).Replace("\"dbNo\": 0", "\"dbNo\": 14"));
			Process flush = Process.Start("redis-cli", "-n 14 flushdb");
			flush.WaitForExit();

			this.Start(repo, "Manager");
			foreach (string role in Roles.Skip(1))
			{
				this.Start(repo, role);
			}
			foreach (string role in Roles)
			{
				DateTime deadline = DateTime.UtcNow.AddSeconds(90);
				while (DateTime.UtcNow < deadline && !this.Log(role).Contains("服务器初始化完毕"))
				{
					Thread.Sleep(200);
				}
				Assert.True(this.Log(role).Contains("服务器初始化完毕"), role + "\n" + this.Log(role));
			}
			using HttpClient http = new HttpClient();
			string opened = http.PostAsync($"http://127.0.0.1:{20013 + this.Offset}/admin/api/SetEnableDist",
				new StringContent("{\"dist\":100001,\"active\":true}")).Result.Content.ReadAsStringAsync().Result;
			Assert.Contains("\"code\":0", opened);
		}

		/// <summary>
		/// What a role's process has logged so far.
		/// </summary>
		public string Log(string role)
		{
			StringBuilder output = this.processes[role].output;
			lock (output) return output.ToString();
		}

		/// <summary>
		/// The role's process has logged no error (shows the first one if it has).
		/// </summary>
		public void AssertNoError(string role)
		{
			string log = this.Log(role);
			int error = log.IndexOf(" ERROR ", StringComparison.Ordinal);
			Assert.True(error < 0, error < 0 ? null : log.Substring(error, Math.Min(3000, log.Length - error)));
		}

		/// <summary>
		/// A new account registered at the account server, whose new role is logged into the world
		/// through the login server.
		/// </summary>
		public SeparateClient Login() => new SeparateClient(this);

		public void Dispose()
		{
			foreach ((Process process, StringBuilder _) in this.processes.Values)
			{
				process.Kill(true);
				process.WaitForExit();
			}
			Directory.Delete(Path.Combine(this.root, "Config"));
			Directory.Delete(this.root, true);
		}

		private void Start(string repo, string role)
		{
			string temp = Path.Combine(this.root, "Temp", role);
			Directory.CreateDirectory(temp);
			var start = new ProcessStartInfo("dotnet", $"{Path.Combine(repo, "Bin", "Model.dll")} --appType={role}Server --appId=1 --mode=2 --temproot={temp}")
			{
				WorkingDirectory = Path.Combine(this.root, "Bin"),
				RedirectStandardOutput = true,
			};
			var output = new StringBuilder();
			Process process = Process.Start(start);
			process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
			process.BeginOutputReadLine();
			this.processes[role] = (process, output);
			if (role == "Manager")
			{
				DateTime deadline = DateTime.UtcNow.AddSeconds(60);
				while (DateTime.UtcNow < deadline && !this.Log(role).Contains("服务器初始化完毕"))
				{
					Thread.Sleep(200);
				}
			}
		}
	}

	/// <summary>
	/// A player's client of the separate processes: registers and logs in at the account server,
	/// logs in at the login server, enters the game server with its cookie, then sends role and GM
	/// commands.
	/// </summary>
	public sealed class SeparateClient: IDisposable
	{
		/// <summary>
		/// Keeps the role data that update pushes (messages 5 and 6) carry.
		/// </summary>
		private class Dispatcher: IMessageDispatcher
		{
			public readonly DData Updates = new DData();

			public void Dispatch(Session session, ushort opcode, object message)
			{
				switch (message)
				{
					case G2C_CommonM push when push.MsgId == 5 || push.MsgId == 6:
						Keep(this.Updates, DData.FromProtoBytes(push.Data));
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

		/// <summary>
		/// The game login's answer: the role and its data.
		/// </summary>
		public readonly DData Entry;

		private readonly NetOuterComponent network = new NetOuterComponent();

		private readonly Dispatcher dispatcher = new Dispatcher();

		private readonly Session game;

		private int cookie = 1;

		internal SeparateClient(SeparateServers servers)
		{
			this.network.Awake(NetworkProtocol.TCP, 2);
			this.network.MessagePacker = new ProtobufPacker();
			this.network.MessageDispatcher = this.dispatcher;
			this.network.MultiPacketHandler = new ProtobufMultiPacket();

			string account = "s" + Guid.NewGuid().ToString("N").Substring(0, 10);
			Session accounts = this.network.Connect($"127.0.0.1:{20021 + servers.Offset}");
			Call<A2C_Register>(accounts, new C2A_Register { Account = account, Password = "pw" });
			DData user = DData.RestoreJson(Call<A2C_Login>(accounts, new C2A_Login { Account = account, Password = "pw" }).Message).QueryData("user");
			string gameAccount = account.FormatAccount(GameChannel.None);
			DData extensions = new DData("_device", "d1", "_user", new DData(), "userId", user.QueryString("userId"), "token", user.QueryString("token"));
			Session login = this.network.Connect($"127.0.0.1:{20081 + servers.Offset}");
			L2C_Login dist = Call<L2C_Login>(login, new C2L_Login { DistId = 100001, Account = gameAccount, Version = "1.0.0", Data = extensions.ToProtoBytes() });
			Assert.True(string.IsNullOrEmpty(dist.Message), dist.Message);
			this.game = this.network.Connect(dist.Address);
			G2C_Login entered = Call<G2C_Login>(this.game, new C2G_Login { Key = DData.FromProtoBytes(dist.Data).QueryLong("cookie"), Account = gameAccount, Version = "1.0.0" });
			Assert.True(string.IsNullOrEmpty(entered.Message), entered.Message);
			this.Entry = DData.FromProtoBytes(entered.Data);
			this.ActorId = this.Entry.QueryLong("uid");
		}

		/// <summary>
		/// Sends a role command (its actorId this role's unless args name another, as a command on
		/// another role does); its answer carries no error. Gives back the answer's data.
		/// </summary>
		public DData Command(int msgId, DData args = null)
		{
			args ??= new DData();
			if (!args.ContainsKey("actorId"))
			{
				args["actorId"] = this.ActorId;
			}
			G2C_Common answer = Call<G2C_Common>(this.game, new C2G_Common { ActorId = this.ActorId, MsgId = msgId, Data = args.ToProtoBytes(), Cookie = ++this.cookie });
			DData data = answer.Data == null ? new DData() : DData.FromProtoBytes(answer.Data);
			Assert.True(answer.Error == 0 && !data.ContainsKey("_err"), $"{msgId}: {answer.Error} {data}");
			Keep(this.dispatcher.Updates, data);
			return data;
		}

		/// <summary>
		/// The latest data of a part of the role (its key in the role data) that a command's answer
		/// or an update push changed; null if none did.
		/// </summary>
		public DData Updated(string key) => this.dispatcher.Updates.QueryData(key);

		/// <summary>
		/// A GM command (message 100) on this role: the GM command class's name and its args.
		/// </summary>
		public DData Gm(string cmd, DData args) => this.Command(100, new DData("cmd", cmd, "args", args));

		public void Dispose() => this.network.Dispose();

		private static void Keep(DData updates, DData data)
		{
			DData update = data?.QueryData("_update");
			if (update != null)
			{
				foreach (string key in update.Keys)
				{
					updates[key] = update[key];
				}
			}
		}

		private static T Call<T>(Session session, IRequest request) where T: IResponse
		{
			ETTask<IResponse> task = session.Call(request);
			TestSetup.RunMainLoop(() => task.IsCompleted, 20);
			Assert.True(task.IsCompleted, $"{request.GetType().Name} unanswered");
			return (T)task.GetResult();
		}
	}
}
