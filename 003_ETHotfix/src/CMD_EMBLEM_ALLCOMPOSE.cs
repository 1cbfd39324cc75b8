/*
 * Merges a player's free emblems upward in one request, up to a target class id. It first groups
 * every unlocked, unequipped emblem below the target class by quality. It then walks the class
 * chain from the first green emblem class up to the target, carrying five-for-one merges from one
 * class into the next. Only after all counting does it check and spend gold, log and remove the
 * consumed emblems, grant the target emblems, and give back surplus intermediate ones. Nothing is
 * changed before the gold check, so a shortfall leaves the inventory as it was.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    public class CMD_EMBLEM_ALLCOMPOSE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4244;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // The target class id. Only emblems with a ClassId below it are candidates.
            var qlittype = args.QueryInt("item");
            var iids = args.QueryLongList("iids");
            // The class id where the merge chain starts.
            var s = ItemConfigCategory.Instance.GetItemsByQualityType(ItemType.Emblem, Quality.Green)[0];
            // Groups emblems by quality, not by class id, so emblems of different classes that
            // share a quality end up in one list.
            Dictionary<int, List<EmblemEns>> allmp = new Dictionary<int, List<EmblemEns>>();
            foreach (EmblemEns es in player.Emblems.Values)
            {
                if (es.Lock || es.IsEquip)
                {
                    continue;
                }
                if (es.ClassId >= qlittype)
                {
                    continue;
                }
                var qua = es.GetQuality();
                if (!allmp.ContainsKey(qua))
                {
                    allmp.Add(qua, new List<EmblemEns>());
                }
                allmp[qua].Add(es);
            }
            Dictionary<int, int> numMp = new Dictionary<int, int>();

            // numMp[i+1] holds how many class i+1 emblems the merges make. Example, where each
            // class has its own quality: 12 emblems at s and 3 at s+1 give numMp[s+1]=12/5=2, then
            // (2+3)/5=1 for numMp[s+2].
            for (int i = s; i < qlittype; i++)
            {
                numMp.TryGetValue(i, out var one);
                int qua = (int)ItemConfigCategory.Instance.GetItemQuality(i);
                allmp.TryGetValue(qua, out var all);
                one += all?.Count ?? 0;
                int gnum = one / 5;
                numMp[i + 1] = gnum;
            }
            // The key is missing only when the loop never ran, that is when the target is at or
            // below the starting class.
            if (!numMp.ContainsKey(qlittype))
            {
                return ResponseUtil.CommonError("Emblem_Cant_Compose");
            }

            int cost = 0;
            int give = numMp[qlittype];
            //每个等级
            Dictionary<int, int> back = new Dictionary<int, int>();
            List<long> cls = new List<long>();
            int use = 0;
            Dictionary<int, int> left = new Dictionary<int, int>();

            foreach (var kv in numMp)
            {
                // Each key is a produced class, so the source class is one below it. use still
                // holds how many emblems the previous step produced at that source class.
                var litType = kv.Key - 1;
                var qua = (int)ItemConfigCategory.Instance.GetItemQuality(litType);
                var useeles = allmp.ContainsKey(qua) ? allmp[qua] : new List<EmblemEns>();
                var config = EmblemCostConfigCategory.Instance.GetCostConfig(litType, 5);
                cost += config.ItemNum1 * kv.Value;
                // These are the emblems taken from inventory at litType. Example: making 1 from 2
                // already crafted needs 5-2=3 from inventory. A negative value is crafted surplus,
                // which is granted back later.
                var trueCost = (kv.Value * 5 - use);
                use = kv.Value;
                if (trueCost > 0)
                {
                    back.AddValue(litType, trueCost);
                    //消耗
                    for (int i = 0; i < trueCost; i++)
                    {
                        // Takes the first trueCost emblems from that quality's list.
                        cls.Add(useeles[i].IID);
                    }
                }
                else if (trueCost < 0)
                {
                    left[litType] = Math.Abs(trueCost);
                }
            }
            if (!player.CheckGold(cost))
            {
                return ResponseUtil.CommonError("NotEnough_Gold");
            }
            player.UseGold(cost, "纹章一键合成");
            //消耗掉之前的算了
            foreach (var id in cls)
            {
                var item = player.Emblems.Get(id);
                // Logged while the emblem still exists, because it is removed right after.
                player.LogEmblem(9, item.ClassId, item.Index,
                       item.GetQuality(), 1000, item.Level, 0, player.Profile.EmblemValue,
                        item.GetLogSkills(), null, "纹章一键合成", "纹章", 0);
                player.Emblems.Remove(RadixHelper.UID(id));
            }
            //给
            for (int i = 0; i < give; i++)
            {
                var iid = IdGenerater.GenerateId();
                player.GiveBonus(qlittype, 1, "纹章一键合成", 0, iid);
            }

            // Task progress counts the number of target emblems made.
            player.Role.AddTaskRecord(1110, give);

            if (left.Count > 0)
            {
                // Gives back crafted intermediate emblems that no higher merge used.
                foreach (var kv in left)
                {
                    for (int i = 0; i < kv.Value; i++)
                    {
                        var iid = IdGenerater.GenerateId();
                        player.GiveBonus(kv.Key, 1, "纹章一键合成", 0, iid);
                    }
                }

            }

            return await ResponseUtil.SuccessTask();
        }
    }
}
