/*
 * Handles message 2112. For each entry in the "s" map, keyed by unit and valued by a group number,
 * it sets that equipment group for equip type "t" and refreshes the unit's equipment.
 */
using ETModel;
namespace ETHotfix
{
	public class CMD_RESONATE_EQUIP_GROUP : RoleCommand //共鸣装备组别000
	{
		public override ushort GetMsgID()
		{
			return 2112;
		}

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (!player.IsUnlockResonance())
			{
				return ResponseUtil.CommonError("Unlock_Function");
			}
			var itemType = args.QueryEnum<EquipType>("t");
			var group = args.QueryData("s");
			// A missing or empty map succeeds without changing anything.
			if ((group?.Count ?? 0) <= 0) return ResponseUtil.Success;
			foreach (var item in group)
            {
				var unitId = item.Key.UID();
                var groups = group.QueryInt(item.Key);
                // Only entries for which CheckUnitEquipGroup returns null are applied; any other
                // entry is skipped silently.
                if (player.ResonanceInfo.CheckUnitEquipGroup(unitId, groups) == null) {
					UnitEns unit = player.GetUnit(item.Key);
					player.ResonanceInfo.SetEquipGroup(itemType, unitId, groups);
					unit.RefreshAllEquips();
				}
            }
			return ResponseUtil.Success;
		}
	}
}
