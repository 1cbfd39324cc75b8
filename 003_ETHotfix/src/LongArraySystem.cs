/*
 * Filters a LongArray with a predicate that holds only for non-zero ids whose unit the battle
 * field finds and reports dead.
 */
using ETModel;

namespace ETHotfix
{
	public static class LongArraySystem
	{
		public static void RefreshDieUnits(this LongArray self, BaseBattleField battleField)
		{
			self.Filter(id =>
			{
				//ai存储的id是0
				if (id == 0)
					return false;
				SubUnit unit = battleField.GetUnit(id,true);
				return unit != null && unit.IsDie;
			});
		}
	}
}
