/*
 * Registers the biography table under Unit/UnitBiographyConfig and looks rows up by unit and
 * index, combining them with the unitId * 1000 + index rule that UnitBiographyConfig reverses.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class UnitBiographyConfigCategory : ACategory<UnitBiographyConfig>
	{
		public static UnitBiographyConfigCategory Instance = null;

		public int GetConfigId(int unitId, int index)
		{
			return unitId * 1000 + index;
		}

		public UnitBiographyConfig GetConfig(int unitId, int index)
		{
			int id = GetConfigId(unitId, index);
			return Get(id);
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(UnitBiographyConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Unit/UnitBiographyConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Instance stays null until EndInit has run, and it is set only after base.EndInit
			// returns.
			Instance = this;
		}
	}
}
