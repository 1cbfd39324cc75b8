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
		/// telnet REPL: the GameServer row (OuterPort 20091) binds telnet on the next port.
		/// </summary>
		[Fact]
		public void TheServerStartedAsAllServerWelcomesOnItsTelnetRepl()
		{
			string bin = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(bin, "Bin", "Model.dll")))
			{
				bin = Path.GetDirectoryName(bin.TrimEnd(Path.DirectorySeparatorChar));
			}
			var start = new ProcessStartInfo("dotnet", "Model.dll --appType=AllServer --appId=1")
			{
				WorkingDirectory = Path.Combine(bin, "Bin"),
				RedirectStandardOutput = true,
			};
			var output = new StringBuilder();
			using Process server = Process.Start(start);
			server.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
			server.BeginOutputReadLine();
			try
			{
				string welcome = ReadTelnet(20092, "account", TimeSpan.FromSeconds(60));
				lock (output)
				{
					Assert.True(welcome.Contains("Welcome! Let's Do Authentication First."), welcome + output);
				}
			}
			finally
			{
				server.Kill(true);
				server.WaitForExit();
			}
		}

		/// <summary>
		/// Connects once the port listens and reads until the text holds the expected word.
		/// </summary>
		static string ReadTelnet(int port, string until, TimeSpan timeout)
		{
			var deadline = DateTime.UtcNow + timeout;
			while (true)
			{
				try
				{
					using var client = new TcpClient("127.0.0.1", port);
					client.ReceiveTimeout = 10000;
					var text = new StringBuilder();
					var buffer = new byte[1024];
					while (!text.ToString().Contains(until))
					{
						int n = client.GetStream().Read(buffer, 0, buffer.Length);
						if (n == 0) break;
						text.Append(Encoding.ASCII.GetString(buffer, 0, n));
					}
					return text.ToString();
				}
				catch (SocketException) when (DateTime.UtcNow < deadline)
				{
					Thread.Sleep(200);
				}
			}
		}
	}
}
