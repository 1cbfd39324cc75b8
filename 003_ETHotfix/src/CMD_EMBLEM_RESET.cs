/*
 * Rerolls an emblem's skills. After CheckEmblemReset passes, it charges item 1001 and the reset
 * item from its quality's config, raises RareValue and calls Generate. The log records both the
 * current and the temporary skills. Save and select commands then act on the result.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_EMBLEM_RESET : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4234;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryLong("id");
            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var err = emblem.CheckEmblemReset(player);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            var quality = emblem.GetQuality();
            var resetItem= EmblemResetConfigCategory.Instance.Get(quality);
            player.CostItem(1001,resetItem.Gold,"纹章重置");
            player.CostItem(resetItem.Item, resetItem.Amount, "纹章重置");

            // Each reset adds one RareValue, which skill selection spends against the Epic
            // threshold.
            emblem.RareValue+=1;
            emblem.Generate(0,true);

            player.LogEmblem(4, emblem.ClassId, emblem.Index,
                          emblem.GetQuality(), 0 , emblem.Level, emblem.Level, player.Profile.EmblemValue, emblem.GetLogSkills(),
                          emblem.GetLogTempSkills(), "纹章重置", "纹章", 0);

            return await ResponseUtil.SuccessTask();
        }
    }
}
