/*
 * Item commands: using a batch of items, and composing a material into its configured Compound
 * item with or without a gold cost. Both compose commands compute totals as long and reject values
 * outside the int range before checking and spending, so a failed check deducts nothing. The two
 * box commands always return a common error.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_ITEM_USE : RoleCommand
    {
        public override ushort GetMsgID() { return 4104; }
        /// <summary>
        /// items and nums are parallel lists. Each pair is used in order, and the first error reply
        /// from UseItem is returned, leaving earlier pairs already used.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData data = new DData();
            var items = args.QueryIntList("items");
            var nums = args.QueryIntList("nums");
            if (items.Count != nums.Count)
                return ResponseUtil.CommonError(ErrCode.Data_Error);
            for(int i = 0; i < items.Count ; ++i)
            {
                int item = items[i];
                int num = nums[i];
                if (num <= 0)
                    return ResponseUtil.CommonError(ErrCode.Data_Error);
                DData res = player.UseItem(item, num);
                if (res != null)
                    return res;
            }
            // Success returns an empty DData.
            return data;
        }
    }

    public class CMD_ITEM_BOX_OPEN : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4102;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return ResponseUtil.CommonError();
        }
    }

    public class CMD_ITEM_BOX_ALLOPEN : RoleCommand
    {
        public override ushort GetMsgID() { return 4103; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return ResponseUtil.CommonError();
        }
    }

    public class CMD_ITEM_STARDUST_COMPOSE : RoleCommand
    {
        public override ushort GetMsgID() { return 4108; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData data = new DData();
            int mat = args.QueryInt(CommandArgType.mat);
            int amount = args.QueryInt(CommandArgType.amount);
            if (amount <= 0)
                return ResponseUtil.CommonError(ErrCode.Data_Error);
            ItemConfig config = ItemConfigCategory.Instance.Get(mat);
            // The material cost is CompoundNum per output item; for example, CompoundNum 3 with
            // amount 10 needs 30.
            long totalAmountLong = (long)config.CompoundNum * amount;
            if (totalAmountLong < 0 || totalAmountLong > int.MaxValue)
                return ResponseUtil.CommonError(ErrCode.Data_Error);
            int totalAmount = (int)totalAmountLong;
            if (!player.Role.CheckCost(mat, totalAmount))
                return ResponseUtil.CommonError(ErrCode.NotEnough_Material);
            // Gold cost is amount times the per-quality cost; for example, a quality cost of 50
            // with amount 10 costs 500.
            long costGoldLong = (long)amount * CommonConfig.StardustComposeCost[config.Quality];
            if (costGoldLong < 0 || costGoldLong > int.MaxValue)
                return ResponseUtil.CommonError(ErrCode.Data_Error);
            int costGold = (int)costGoldLong;
            if (!player.Role.CheckCost(ItemConfig.Gold, costGold))
                return ResponseUtil.CommonError(ErrCode.NotEnough_Gold);
            // Gold and material are spent only after both checks pass.
            player.UseGold(costGold, ResourceFlowType.ItemStardustCompose);
            player.CostItem(mat, totalAmount, ResourceFlowType.ItemStardustCompose);
            player.GiveBonus(config.Compound, amount, ResourceFlowType.ItemStardustCompose);
            return data;
        }
    }

    public class CMD_ITEM_COMMON_COMPOSE : RoleCommand
    {
        public override ushort GetMsgID() { return 4112; }
        /// <summary>
        /// Same material rule as the stardust compose, but with no gold cost.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData data = new DData();
            int mat = args.QueryInt(CommandArgType.mat);
            int amount = args.QueryInt(CommandArgType.amount);
            if (amount <= 0)
                return ResponseUtil.CommonError(ErrCode.Data_Error);
            ItemConfig config = ItemConfigCategory.Instance.Get(mat);
            long totalAmountLong = (long)config.CompoundNum * amount;
            if (totalAmountLong < 0 || totalAmountLong > int.MaxValue)
                return ResponseUtil.CommonError(ErrCode.Data_Error);
            int totalAmount = (int)totalAmountLong;
            if (!player.Role.CheckCost(mat, totalAmount))
                return ResponseUtil.CommonError(ErrCode.NotEnough_Material);
            player.CostItem(mat, totalAmount, ResourceFlowType.ItemStardustCompose);
            player.GiveBonus(config.Compound, amount, ResourceFlowType.ItemStardustCompose);
            return data;
        }
    }
}
