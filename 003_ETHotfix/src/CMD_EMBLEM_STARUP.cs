/*
 * Promotes one copy of an emblem to the next main key with the same sub key. After CheckEmblemStar
 * passes, it pays ItemId2 and takes ItemNum1 from the same-sub-key stack of ItemId1. It takes one
 * from the emblem's own stack and grants the new emblem. When uid is given, it moves that unit's
 * slot to the new emblem. It returns the new emblem's id.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class CMD_EMBLEM_STARUP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4241;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryLong("id");
            var uid = args.QueryLong("uid");
            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // uid > 0 tells the check that the upgraded copy is being worn.
            var err = emblem.CheckEmblemStar(uid > 0, true);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            var subkey = emblem.ClassId.GetSubKey();
            var costConfig= emblem.GetCostConfig();
            //消耗星值
            player.CostItem(costConfig.ItemId2, costConfig.ItemNum2, "圣痕升星");
            //消耗圣痕
            var cost= player.Emblems.Get(EmblemEnsExtension.BuildKey(costConfig.ItemId1, subkey));
            cost.Amount -= costConfig.ItemNum1;
            emblem.Amount -= 1;
            //流水
            player.LogEmblem(11, emblem.ClassId, emblem.Index,
                                     emblem.GetQuality(), 0, emblem.Level, emblem.Level, player.Profile.EmblemValue,
                                     emblem.GetLogSkills(), null, "圣痕升星", "圣痕", 1);

            player.LogEmblem(11, cost.ClassId, cost.Index,
                                     cost.GetQuality(), 0, cost.Level, cost.Level, player.Profile.EmblemValue,
                                    cost.GetLogSkills(), null, "圣痕升星", "圣痕", costConfig.ItemNum1);

            //创建新的圣痕
            var itemId=EmblemEnsExtension.BuildKey(emblem.ClassId.GetMainKey() + 1, subkey);
            // itemId is passed as both item id and instance key, so the Get below finds the
            // granted emblem by it.
            player.GiveBonus(itemId, 1, "圣痕升星", 0, itemId);
            var newEmblem = player.Emblems.Get(itemId);
            // With no unit found, the new emblem stays unequipped.
            if (uid>0)
            {
                var unit = player.GetUnit(uid);
                if (unit != null)
                {
                    //替换圣痕新的圣痕
                    unit.ReplaceEmblem(id, itemId);
                    //之前的圣痕取消装备
                    emblem.Equipers.Remove(uid);
                    emblem.Equipers = emblem.Equipers;
                    //转移装备ID
                    newEmblem.Equipers ??= new List<long>();
                    newEmblem.Equipers.Add(uid);
                    newEmblem.Equipers = newEmblem.Equipers;
                    unit.RefreshEmblem();
                }
            }
            // The client gets the new emblem's id.
            return new DData("id", itemId);
        }
    }
}
