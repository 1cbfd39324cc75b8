/*
 * Loads the legion bargain table for the game server and answers which rows apply to a given
 * level. GetKeysByLevel scans every row on each call and returns a new map from row id to Weight.
 * EndInit publishes the category in the static Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config((int)(AppType.GameServer))]
	public class LegionBargainConfigCategory : ACategory<LegionBargainConfig>
	{
		public Dictionary<int,int> GetKeysByLevel(int level)
        {
			Dictionary<int, int> result = new Dictionary<int, int>();
			foreach (var pair in this.dict)
            {
				// Both ends are inclusive. A row whose MinLevel exceeds its MaxLevel never
				// matches, and if no row covers the level an empty map is returned.
				if (pair.Value.MinLevel <= level && pair.Value.MaxLevel >= level)
                {
					// Dictionary.Add throws if two matching rows share the same Id.
					result.Add(pair.Value.Id, pair.Value.Weight);
                }
            }
			return result;
        }
		public static LegionBargainConfigCategory Instance;

		public override System.Type ConfigType
		{
			get
			{
				return typeof(LegionBargainConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Legion/LegionBargainConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
