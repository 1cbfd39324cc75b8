/*
 * Handles message 8980 by raising one engine talent by a level. CheckUp errors go back to the
 * client, with the required front or total level as a parameter where one applies. It then charges
 * Cost[current level] of item 1052 and increments both the talent's level and the overall Level.
 * Finally it logs, recomputes attributes and queues a cultivate update.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 堡垒引擎天赋升级
    /// </summary>
    public class CMD_ENGINETALENT_UP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8980;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("id");
            EngineTalentConfig config = EngineTalentConfigCategory.Instance.Get(id);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            string error = config.CheckUp(player);
            if (error != null)
            {
                switch (error)
                {
                    case "EngineTalent_NoFrontLevel":
                        return ResponseUtil.CommonError(error, config.FrontLevel.ToString());
                    case "EngineTalent_NoAllLevel":
                        return ResponseUtil.CommonError(error, config.AllLevel.ToString());
                    case "EngineTalent_MaxLevel":
                        return ResponseUtil.CommonError(error);
                }
            }

            int level = player.EngineTalentInfo.GetLevel(id);
            long itemNum = player.GetItemNum(1052);
            // Cost is indexed by the current level, so going from 0 to 1 charges Cost[0] and going
            // from 2 to 3 charges Cost[2]. The reset command refunds these same entries.
            int cost = config.Cost[level];
            if (itemNum < cost)
            {
                return ResponseUtil.CommonError("NotEnough_Item");
            }

            player.CostItem(1052, cost, "堡垒引擎", true);
            player.EngineTalentInfo.AddLevel(id, 1);
            player.EngineTalentInfo.Level += 1;
            // Level has already been incremented, so Level - 1 passes the overall total from
            // before this upgrade.
            TA.LogCastleEngine(player.Role, player.EngineTalentInfo.Level - 1);
            player.Role.CultivateData.RefreshEngineTalent();
            player.AddExtraMessage(Extra.Cultivate, (long) Module.EngineTalent);
            return ResponseUtil.Success;
        }
    }
}
