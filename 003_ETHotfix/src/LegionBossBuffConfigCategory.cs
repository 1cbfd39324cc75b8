/*
 * Loads the legion boss buff table for the game server and hands out one row that RandomX picks
 * from all rows. EndInit publishes the category in Instance.
 */
using System;
using ETModel;
using System.Linq;
namespace ETHotfix
{
	[Config((int)(AppType.GameServer))]
	public class LegionBossBuffConfigCategory : ACategory<LegionBossBuffConfig>
	{
		public LegionBossBuffConfig GetRandomCfg()
        {
			// ToList copies dict.Values into a new list on every call before the selection.
			return RandomX.I.SelectItem<LegionBossBuffConfig>(dict.Values.ToList());
		}
		public static LegionBossBuffConfigCategory Instance;

		public override System.Type ConfigType
		{
			get
			{
				return typeof(LegionBossBuffConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Legion/LegionBossBuffConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
