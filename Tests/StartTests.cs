using System.IO;
using ETModel;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void ConfigTablesLoadOnlyOnTheRolesTheirTargetsName()
		{
			// Client and tool tables share no bit with any server role, so no server loads them.
			Assert.False(new ConfigAttribute(AppType.Client | AppType.ClientM | AppType.GameTool | AppType.Robot | AppType.LogTest).Type.Is(AppType.AllServer));
			Assert.False(new ConfigAttribute(AppType.ClientM | AppType.DemoM).Type.Is(AppType.AllServer));
			// Server, GameSvr, Main and GateM tables are the game server's.
			Assert.True(new ConfigAttribute(AppType.Client | AppType.GameSvr | AppType.Robot).Type.Is(AppType.GameServer));
			Assert.True(new ConfigAttribute(AppType.Server | AppType.ClientM).Type.Is(AppType.GameServer));
			Assert.True(new ConfigAttribute((int) AppType.Main).Type.Is(AppType.GameServer));
			Assert.False(new ConfigAttribute((int) AppType.Main).Type.Is(AppType.CrossServer));
			// All tables load on every role, cross included.
			Assert.True(new ConfigAttribute((int) AppType.All | (int) AppType.Robot).Type.Is(AppType.CrossServer));
		}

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
	}
}
