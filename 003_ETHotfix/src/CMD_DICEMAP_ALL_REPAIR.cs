/*
 * Repairs, in one request, every occupied dice-map slot whose entry has type 1. It scans
 * EventOccupationData for such keys and charges 10 of item 1002 per slot in a single cost. It then
 * removes each key and returns the removed indices under "list".
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class CMD_DICEMAP_ALL_REPAIR : RoleCommand
    {
        public override ushort GetMsgID() => 8423;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
	        var data = player.DiceMapInfo.EventOccupationData ?? new DData();
	        var delList = new List<int>();
	        foreach (var pair in data)
	        {
		        var prop = (DData)pair.Value;
		        if (prop == null || prop.Count == 0)
		        {
			        continue;
		        }

		        if (prop.QueryInt("type") != 1)
		        {
			        continue;
		        }
		        
		        // Keys are numeric strings; a type-1 entry found at key "7" is recorded as 7.
		        delList.Add(int.Parse(pair.Key));
	        }

	        if (delList.Count == 0)
	        {
		        return ResponseUtil.CommonError("Data_Error");
	        }
				
	        // The cost scales with the number of entries: three type-1 entries need 30.
	        if (!player.Role.CheckCost(1002, 10 * delList.Count))
	        {
		        return ResponseUtil.CommonError("NotEnough_Diamond");
	        }
	        player.Role.Cost(1002, 10 * delList.Count, "骰子修复消耗");

	        for (var i = 0; i < delList.Count; i++)
	        {
		        player.DiceMapInfo.EventOccupationData.Remove(delList[i].ToString());
	        }
	        // Assigning the property to itself runs its setter after the in-place removals.
	        player.DiceMapInfo.EventOccupationData = player.DiceMapInfo.EventOccupationData;

	        return new DData("list", delList);
        }
    }
}
