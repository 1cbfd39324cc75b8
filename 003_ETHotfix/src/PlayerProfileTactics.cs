using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public static class PlayerProfileTactics
	{
		/// <summary>
		/// The profile's tactic switches in TacticsSet order, one flag per member, as a battle
		/// reads them back (BattleInfo.InitTactics).
		/// </summary>
		public static List<bool> GetTacticsList(this PlayerProfile self)
		{
			var list = new List<bool>();
			foreach (TacticsSet v in Enum.GetValues(typeof(TacticsSet)))
				list.Add(self.GetTactics((int)v));
			return list;
		}
	}
}
