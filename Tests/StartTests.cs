using System.IO;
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
	}
}
