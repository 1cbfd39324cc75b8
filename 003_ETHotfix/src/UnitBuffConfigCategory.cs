/*
 * Registers the buff table under Unit/UnitBuffConfig, publishes itself as Instance in EndInit, and
 * builds standalone UnitBuffConfig objects from a DData or from a buff type alone.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class UnitBuffConfigCategory : ACategory<UnitBuffConfig>
	{
		public static UnitBuffConfigCategory Instance = null;

		public UnitBuffConfig Create(DData data)
		{
			UnitBuffConfig unitBuffConfig = new UnitBuffConfig();
			unitBuffConfig.Import(data);
			return unitBuffConfig;
		}

		/// <summary>
		/// Every config built here has Id 1 and BuffType as its only other key, and this method
		/// returns it without adding it to the category.
		/// </summary>
		public UnitBuffConfig Create(int buffType)
		{
			DData data = new DData();
			data.SetInt("Id", 1);
			data.Set("BuffType", buffType);
			UnitBuffConfig unitBuffConfig = new UnitBuffConfig();
			unitBuffConfig.Import(data);
			return unitBuffConfig;
		}

		public override Type ConfigType
		{
			get
			{
				return typeof(UnitBuffConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Unit/UnitBuffConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
