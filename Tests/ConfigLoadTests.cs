/*
 * Runs the table load as a battle server and compares the categories it built with every type
 * marked [Config] for the battle or game server type. Both assemblies are registered with the
 * event system first, so the hotfix categories are among the types found. App.AppType is shared
 * state, so it is switched and then put back in finally.
 */
using System;
using System.IO;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The start's table load: ConfigComponentHelper.Load builds and initialises every [Config]
	/// category of the role, and a battle server takes the game server's tables too.
	/// </summary>
	[Collection("Game")]
	public class ConfigLoadTests
	{
		[Fact]
		public void LoadFindsAndInitialisesEveryCategoryOfTheRoleAndABattleServerTakesTheGameTables()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			Game.EventSystem.Add("ETHotfix", DllHelper.LoadHotfixAssembly());
			App.Prepare(new Options { TempRoot = Path.GetFullPath("ConfigLoadTestsTemp") });
			AppType appType = App.AppType;
			App.AppType = AppType.BattleServer;
			try
			{
				var component = new ConfigComponent();
				ETHotfix.ConfigComponentHelper.Load(component);

				// The expected set comes from the attributes themselves, so a new category needs
				// no change here.
				string[] expected = Game.EventSystem.GetTypes(typeof(ConfigAttribute))
					.Where(t => t.GetCustomAttributes(typeof(ConfigAttribute), false).Cast<ConfigAttribute>()
						.Any(a => a.Type.Is(AppType.BattleServer | AppType.GameServer)))
					.Select(t => t.FullName).OrderBy(n => n).ToArray();
				Assert.Equal(expected, component.AllConfig.Values.Select(c => c.GetType().FullName).OrderBy(n => n));
				Assert.Contains("ETHotfix.GiftPacksConfigCategory", expected);
				// Every category must also report IsInit, and a failure names its ConfigFile.
				Assert.All(component.AllConfig.Values, c => Assert.True(c.IsInit, c.ConfigFile));
			}
			finally
			{
				App.AppType = appType;
			}
		}
	}
}
