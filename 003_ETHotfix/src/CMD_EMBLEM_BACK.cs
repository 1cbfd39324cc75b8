/*
 * Reverts stacked emblems back down the class chain. Each request key is an emblem id and its
 * value is the amount to revert. For each entry the code charges item 1002 and returns the
 * configured material. It then steps the main key down to 1460, granting each lower level's
 * materials and same-sub-key emblem copies per unit, and finally lowers the stack amount. An
 * unknown emblem or a failed check returns at once, and entries handled before it stay applied.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class CMD_EMBLEM_BACK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4240;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // A null or empty request is rejected before anything changes.
            if ((args?.Count??0)<=0)
            {
                return ResponseUtil.CommonError("Emblem_NotSelected");
            }
            foreach (var kv in args)
            {
                var id = Convert.ToInt64(kv.Key);
                var amount = args.QueryInt(kv.Key);
                var emblem = player.Emblems.Get(id);
                if (emblem == null)
                {
                    return ResponseUtil.CommonError("Data_Error");
                }
                var err = emblem.CheckEmblemBack();
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
                // The amount is clamped to the stack size. Zero or less skips the entry.
                amount = Math.Min(amount, emblem.GetAmount());
                if (amount > 0)
                {
                    var config = emblem.GetBackConfig();
                    //检测r消耗石
                    if (player.Role.CheckCost(1002, config.Diamond * amount))
                    {
                        player.CostItem(1002, config.Diamond * amount, "圣痕回退");
                        //给消耗的材料
                        if (config.Item > 0)
                        {
                            player.GiveBonus(config.Item, config.ItemNum * amount, "圣痕回退");
                        }
                        //不断的找到低级的圣痕
                        int subkey = emblem.ClassId.GetSubKey();
                        int load = emblem.ClassId.GetMainKey();
                        // Example: main key 1463 grants from configs 1462, 1461 and 1460 in that
                        // order. The 1460 step adds one more copy per unit.
                        while (load > 1460)
                        {
                            load--;
                            var nextConfig = EmblemCostConfigCategory.Instance.GetCostConfig(load);
                            //获得对应的材料
                            player.GiveBonus(nextConfig.ItemId2, nextConfig.ItemNum2* amount, "圣痕回退");
                            //获得圣痕
                            var key= EmblemEnsExtension.BuildKey(nextConfig.ItemId1, subkey);
                            player.GiveBonus(nextConfig.ItemId1, nextConfig.ItemNum1 * amount, "圣痕回退", 0, key);
                            //60级的特殊处理
                            if (load== 1460)
                            {
                                //再返还一个
                                player.GiveBonus(nextConfig.ItemId1, 1 * amount, "圣痕回退", 0, key);
                            }
                        }
                        //消耗掉圣痕
                        emblem.Amount -= amount;

                        player.LogEmblem(12, emblem.ClassId, emblem.Index,
                                      emblem.GetQuality(), amount, emblem.Level, emblem.Level, player.Profile.EmblemValue,
                                      emblem.GetLogSkills(), null, "圣痕回退", "圣痕", amount);
                    }
                }
            }
           
            return await ResponseUtil.SuccessTask();
        }
    }
}
