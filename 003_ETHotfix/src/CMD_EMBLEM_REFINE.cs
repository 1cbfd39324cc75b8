/*
 * Raises an emblem's level by one. After CheckEmblemRefine passes, it pays the item from the next
 * level's refine config and upgrades the emblem. It refreshes the wearing unit when needed, queues
 * a reward at the top level, and logs the old and new levels.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_EMBLEM_REFINE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4236;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryLong("id");
            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var err= emblem.CheckEmblemRefine(player);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            // Kept from before the upgrade for the log.
            var lvl = emblem.Level;
            // The config is keyed by the target level. Example: level 3 reads entry 4.
            var refineItem = EmblemRefineConfigCategory.Instance.Get(emblem.Level + 1);
           
            player.CostItem(refineItem.Item, refineItem.Amount, "纹章精炼");

            emblem.UpgradeEmblem();
            // The unit is refreshed only when the emblem has a positive Attr and is worn.
            if (emblem.Attr > 0 && emblem.IsEquip)
            {
                player.GetUnit(emblem.Equiper).RefreshEmblem();
            }

            // At MaxId of the refine table, a reward of ClassId+1 is added.
            if (emblem.Level>= EmblemRefineConfigCategory.Instance.MaxId)
            {
                player.Role.AddReward(emblem.IID, emblem.ClassId+1, 1);
            }

            player.LogEmblem(3, emblem.ClassId, emblem.Index,
                         emblem.GetQuality(), 0, lvl, emblem.Level, player.Profile.EmblemValue, null,
                         emblem.GetLogSkills(), "纹章精炼", "纹章", 0);

            return await ResponseUtil.SuccessTask();
        }
    }
}
