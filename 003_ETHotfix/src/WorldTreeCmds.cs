/*
 * Handles world tree harvest and upgrade. Harvest sums the int values stored in WorldTreeData,
 * clears it and subtracts the sum from WorldTreeArrears, turning any negative balance into
 * WorldTreeArrears items. Upgrade spends those items to raise WorldTreeLevel by one, then
 * refreshes attributes, task progress and the level ranking.
 */
using ETModel;
namespace ETHotfix
{
    [Message(8800)]
    public class CMD_WORLD_TREE_HARVEST : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8800;
        }

        public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
        {
            int sum = 0;
            var data = player.Profile.WorldTreeData;
            if(null == data)
            {
                data = new DData();
            }
            // Only int values count; values of any other type are skipped and then removed by
            // Clear.
            foreach(var value in data.Values)
            {
                if(value is int)
                {
                    sum += (int)value;
                }
            }
            
            data.Clear();
            player.Profile.WorldTreeData = data;
            // The harvest pays down arrears first. Arrears 30 with a sum of 50 leave -20, so 20
            // items are granted and arrears reset to 0, while arrears 80 with a sum of 50 leave 30
            // and grant nothing.
            player.Profile.WorldTreeArrears -= sum;
            if(player.Profile.WorldTreeArrears < 0)
            {
                player.GiveBonus(ItemConfig.WorldTreeArrears, -player.Profile.WorldTreeArrears, "世界树");
                player.Profile.WorldTreeArrears = 0;
            }
            
            return ResponseUtil.Success;
        }
    }
    [Message(8801)]
    public class CMD_WORLD_TREE_UP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8801;
        }

        public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
        {
            int next = player.Profile.WorldTreeLevel + 1;
            // A config for the next level must exist; without one the upgrade is rejected and
            // nothing changes.
            var config = WorldTreeConfigCategory.Instance.Get(next);
            if(null == config)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The cost is checked before CostItem, so a failed check spends nothing.
            if(player.GetItemNum(ItemConfig.WorldTreeArrears) < config.Cost)
            {
                return ResponseUtil.CommonError("NotEnough_Item");
            }

            player.CostItem(ItemConfig.WorldTreeArrears, config.Cost, "世界树");

            // The level is raised before the attribute refresh, task progress and rank insert, and
            // the rank insert scores with next.
            player.Profile.WorldTreeLevel = next;
            player.Role.CultivateData.RefreshWorldTreeAttr();

            player.AddExtraMessage(11, (long)AttrType.WorldTreeLevel);
            player.Role.RefreshTaskProg(TaskType.WorldTreeUp);
            //写入排行榜
            Api.Rank.TryInsert(player.Role, (int)RankType.WorldTreeLevel, next);

            return ResponseUtil.Success;
        }
    }
}
