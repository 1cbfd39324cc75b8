/*
 * Server-side table of race draw rows that chooses which row applies to a unit race, and publishes
 * itself through Instance once loading ends.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config((int)CfgCacheType.Server)]
	public class DrawRacePropConfigCategory : ACategory<DrawRacePropConfig>
    {
		public static DrawRacePropConfigCategory Instance;

		public DrawRacePropConfig GetConfig(UnitRace race)
		{
			// Demigod and Darkin use the dimming row (id 2), and every other race uses the common
			// row (id 1). GetClientConfig repeats this with ids 12 and 11.
			if (race == UnitRace.Demigod || race == UnitRace.Darkin)
			{
				return Get(DrawRacePropConfig.Dimming);
			}
            
			return Get(DrawRacePropConfig.Common);
		}
		
		public DrawRacePropConfig GetClientConfig(UnitRace race)
		{
			if (race == UnitRace.Demigod || race == UnitRace.Darkin)
			{
				return Get(DrawRacePropConfig.ClientDimming);
			}
            
			return Get(DrawRacePropConfig.ClientCommon);
		}

		public override Type ConfigType => typeof (DrawRacePropConfig);
		public override string ConfigFile => "DrawRacePropConfig";
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
