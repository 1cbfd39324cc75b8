/*
 * Ordered list of dungeon rows sharing one Group, seeded by Create with its first row.
 */
using System.Collections.Generic;

namespace ETHotfix
{
	public class CarnivalDungeonGroupConfig
	{
		public int Group;
		/// <summary>
		/// Rows keep insertion order, which GetDamageLevel relies on when counting passed
		/// thresholds.
		/// </summary>
		public List<CarnivalDungeonConfig> Configs = new List<CarnivalDungeonConfig>();
		public static CarnivalDungeonGroupConfig Create(CarnivalDungeonConfig cfg)
		{
			var config = new CarnivalDungeonGroupConfig
			{
				Group = cfg.Group
			};
			config.Add(cfg);
			return config;
		}

		public void Add(CarnivalDungeonConfig cfg)
		{
			Configs.Add(cfg);
		}
	}
}
