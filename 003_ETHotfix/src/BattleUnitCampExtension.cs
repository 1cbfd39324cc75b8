using System.Collections.Generic;

namespace ETHotfix
{
	/// <summary>
	/// Site groups of every camp but one, for picking targets outside a unit's own camp.
	/// </summary>
	public static class BattleUnitCampExtension
	{
		/// <summary>
		/// The units of the camps other than camp, by site. Player and Enemy hand out the other
		/// camp's groups themselves; Other (which holds no groups) gets both camps' units in new
		/// lists.
		/// </summary>
		public static Dictionary<int, LongArray> GetUnitsByCampExcept(this BattleUnitComponent self, BattleCamp camp)
		{
			switch (camp)
			{
				case BattleCamp.Player:
					return self.GetUnitsByCamp(BattleCamp.Enemy);
				case BattleCamp.Enemy:
					return self.GetUnitsByCamp(BattleCamp.Player);
			}
			var result = new Dictionary<int, LongArray>();
			foreach (var units in new[] { self.GetUnitsByCamp(BattleCamp.Player), self.GetUnitsByCamp(BattleCamp.Enemy) })
			{
				foreach (var kv in units)
				{
					if (!result.TryGetValue(kv.Key, out var list))
					{
						list = LongArray.Create(kv.Value.Length);
						result.Add(kv.Key, list);
					}
					for (int i = 0; i < kv.Value.Length; i++)
					{
						list.Add(kv.Value[i]);
					}
				}
			}
			return result;
		}
	}
}
