/*
 * Handles a request to merge several emblems of one class into a single new emblem. It validates
 * the listed ids, checks and then deducts the cost for that many ingredients, and rolls against a
 * success rate chosen by the same count. On success it grants an item with the class id plus one;
 * on failure it gives a consolation reward and adds to the profile's EmblemValue. Either way every
 * ingredient is logged and removed, and a task record is added.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class CMD_EMBLEM_COMPOSE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4232;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var iids = args.QueryLongList("iids");
            var len = iids?.Count ?? 0;
            // An absent or empty "iids" list gives len 0 and is rejected before any lookup, so the
            // later lookups keyed by len never see zero.
            if (len <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            //检测类型
            var koilID = 0;
            // seen rejects an id listed twice, which would otherwise charge for and consume one
            // emblem as if it were two.
            var seen = new HashSet<long>();
            foreach (var iid in iids)
            {
                var emblem = player.Emblems.Get(iid);
                if (emblem == null || !seen.Add(iid))
                {
                    return ResponseUtil.CommonError("Data_Error");
                }
                if (emblem.Lock)
                {
                    return ResponseUtil.CommonError("Emblem_Cant_CostLock");
                }
                // koilID takes the first emblem's class, and every later emblem must match it, so
                // a request mixing classes fails.
                if (koilID == 0)
                {
                    koilID = emblem.ClassId;
                }
                else if (koilID != emblem.ClassId)
                {
                    return ResponseUtil.CommonError("Data_Error");
                }
            }

            var config = EmblemConfigCategory.Instance.Get(koilID);
            // The cap comes from that class's config: with a cap of 5, six ids are rejected.
            if (iids.Count > config.GetMaxMatCount())
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            //开始结算
            var costs = config.GetCost(len);
            //检测金币
            foreach (var it in costs)
            {
                // Every cost is checked before any is deducted, so a shortfall in one entry leaves
                // the player's items untouched.
                if (!player.Role.CheckCost(it.Item1, it.Item2))
                {
                    return ResponseUtil.CommonError("NotEnough_Gold");
                }
            }
            foreach (var it in costs)
            {
                player.CostItem(it.Item1, it.Item2, "纹章合成");
            }

            var success = false;
            var give = new DData();
            // The rate is looked up by ingredient count and compared with a roll from Next(100),
            // which ranges 0 to 99.
            var rate = CommonConfig.EmblemComposeRate[len];
            if (RandomX.I.Next(100) <= rate)
            {
                success = true;
                var iid = IdGenerater.GenerateId();
                // The new emblem's id is generated here and passed to GiveBonus.
                player.GiveBonus(koilID + 1, 1, "纹章合成", 0, iid);
                give.Add("msg", "EmblemTip23");
            }
            else
            {
                player.GiveBonus(1431, config.Coin, "纹章合成");
                // Failure adds config.Lucky per consumed emblem, so Lucky 2 with three emblems
                // adds 6.
                player.Profile.EmblemValue += config.Lucky * len;
                give.Add("msg", "EmblemTip18");
            }
            // Logging must run before removal because it reads each emblem's fields; the log code
            // is 8 on success and 9 on failure.
            foreach (var iid in iids)
            {
                var emblem = player.Emblems.Get(iid);
                player.LogEmblem(success ? 8 : 9,
                    emblem.ClassId, emblem.Index, config.Quality, rate, emblem.Level, 0, player.Profile.EmblemValue,
                    emblem.GetLogSkills(), null, "纹章合成", "纹章", 0);
            }
           
            foreach (var iid in iids)
            {
                player.Emblems.Remove(RadixHelper.UID(iid));
            }
            // The task record is bumped once per compose, whatever the outcome.
            player.Role.AddTaskRecord(1110, 1);
            return give;
        }
    }
}
