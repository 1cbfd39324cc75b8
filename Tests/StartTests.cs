using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ETModel;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void ShippedLogConfigWritesOneFilePerProcess()
		{
			NLog.LogManager.Configuration.Variables["appType"] = "StartTests";
			NLog.LogManager.Configuration.Variables["appIdFormat"] = "0042";
			Log.Error("log probe");
			NLog.LogManager.Flush();
			string file = Path.Combine(Directory.GetCurrentDirectory(), "../Logs/StartTests-0042.log");
			Assert.Contains("log probe", File.ReadAllText(file));
		}

		/// <summary>
		/// The built server in Bin/, started as AllServer with the shipped configs, answers on its
		/// telnet REPL (the GameServer row's OuterPort 20091, plus one): a welcome and the account
		/// prompt, and an account that no authorised hash matches is refused.
		/// </summary>
		[Fact]
		public void TheServerStartedAsAllServerAnswersOnItsTelnetRepl()
		{
			string root = TestSetup.RepoRoot();
			var start = new ProcessStartInfo("dotnet", "Model.dll --appType=AllServer --appId=1")
			{
				WorkingDirectory = Path.Combine(root, "Bin"),
				RedirectStandardOutput = true,
			};
			var output = new StringBuilder();
			// The output grows on the reader's thread while the test reads it.
			bool Logged(string text)
			{
				lock (output) return output.ToString().Contains(text);
			}
			using Process server = Process.Start(start);
			server.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
			server.BeginOutputReadLine();
			try
			{
				var deadline = DateTime.UtcNow + TimeSpan.FromSeconds(60);
				while (true)
				{
					// A connection refused or reset (the port not yet listening, or another test
					// run's server on it going away) is tried again until the deadline.
					try
					{
						using var client = new TcpClient("127.0.0.1", 20092) { ReceiveTimeout = 10000 };
						NetworkStream stream = client.GetStream();
						Assert.Contains("Welcome! Let's Do Authentication First.", ReadUntil(stream, "account:"));
						Send(stream, "nobody");
						ReadUntil(stream, "password:");
						Send(stream, "nothing");
						Assert.Contains("Authenticate fail", ReadUntil(stream, "Bye bye!"));
						// The start ran every role's init to its end (tables loaded, components awake,
						// the DB reached) and logged no error.
						while (DateTime.UtcNow < deadline && !Logged("服务器初始化完毕"))
						{
							Thread.Sleep(200);
						}
						lock (output) Assert.Contains("服务器初始化完毕", output.ToString());
						lock (output) Assert.DoesNotContain(" ERROR ", output.ToString());
						return;
					}
					catch (Exception e) when (e is SocketException || e is IOException)
					{
						if (DateTime.UtcNow > deadline)
						{
							lock (output) throw new Exception(output.ToString(), e);
						}
						Thread.Sleep(200);
					}
				}
			}
			finally
			{
				server.Kill(true);
				server.WaitForExit();
			}
		}

		static string ReadUntil(NetworkStream stream, string until)
		{
			var text = new StringBuilder();
			var buffer = new byte[1024];
			while (!text.ToString().Contains(until))
			{
				int n = stream.Read(buffer, 0, buffer.Length);
				if (n == 0) break;
				text.Append(Encoding.ASCII.GetString(buffer, 0, n));
			}
			return text.ToString();
		}

		static void Send(NetworkStream stream, string line)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(line + "\r\n");
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
