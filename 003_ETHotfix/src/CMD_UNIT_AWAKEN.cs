/*
 * Raises one unit's awaken level by exactly one step. It validates the unit and the configs for
 * the next step, checks every item cost, may consume a second hero, and then spends the items and
 * increments Awaken. Afterwards it logs the change, offers a gift pack, adds task progress and
 * refreshes awaken effects. The refresh covers both this unit and the unit whose IID is stored in
 * its Linked field.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CMD_UNIT_AWAKEN : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_UNIT_AWAKEN;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long iid = args.QueryLong("iid");
            UnitEns unit = player.GetUnit(iid);
            if (unit == null || !UnitAwakenHeroConfigCategory.Instance.HaveAwakenData(unit.UnitId))
                return ResponseUtil.CommonError(Lang.Awaken_NotCanAwaken);
            // Both configs are keyed by the target step: for example, a unit at Awaken 2 reads
            // UnitAwakenConfig 3 and the hero config that follows step 2.
            int oldAwaken = unit.Awaken;
            UnitAwakenConfig awakenConfig = UnitAwakenConfigCategory.Instance.Get(oldAwaken + 1);
            UnitAwakenHeroConfig heroConfig = UnitAwakenHeroConfigCategory.Instance.GetNextCongfig(unit.UnitId, oldAwaken);
            if (awakenConfig == null || heroConfig == null)
                return ResponseUtil.CommonError(Lang.Awaken_NotCanAwaken);
            // A unit below the quality that the next step requires is refused.
            if (unit.Quality.IsQualitySmaller(awakenConfig.Quality))
                return ResponseUtil.CommonError(Lang.Awaken_NotCanAwaken);
            // Up to four item slots are gathered into one bill, and a zero item id marks an unused
            // slot.
            Dictionary<int, int> cost = new Dictionary<int, int>();
            if (awakenConfig.Item1 != 0)
                cost.Add(awakenConfig.Item1, awakenConfig.ItemValue1);
            if (awakenConfig.Item2 != 0)
                cost.Add(awakenConfig.Item2, awakenConfig.ItemValue2);
            if (awakenConfig.Item3 != 0)
                cost.Add(awakenConfig.Item3, awakenConfig.ItemValue3);
            if (awakenConfig.Item4 != 0)
                cost.Add(awakenConfig.Item4, awakenConfig.ItemValue4);
            // Every cost is checked before anything is taken, so a shortfall returns an error with
            // nothing spent.
            foreach (var item in cost)
            {
                if (item.Key == 0 || item.Value == 0) continue;
                ItemType type = ItemConfigCategory.Instance.GetItemType(item.Key);
                if (player.GetItemNumByType(type, item.Key) < item.Value)
                    return ResponseUtil.CommonError(Lang.NotEnough_Item);
            }

            // The consumed hero is looked up by this unit's UnitId at the configured hero quality,
            // with this unit's own IID passed as well. It is removed before the item costs are
            // paid.
            if (awakenConfig.NeedHero != 0)
            {
                UnitEns targetHero = player.UnitContainer.GetAwakenConsumeHero(unit.UnitId, unit.IID, awakenConfig.HeroQuality);
                if (targetHero == null)
                {
                    return ResponseUtil.CommonError(Lang.Awaken_NeedNotHero);
                }
                player.RemoveUnit(targetHero.IID, "英雄觉醒");
            }

            foreach (var item in cost)
            {
                if (item.Key == 0 || item.Value == 0) continue;
                ItemType type = ItemConfigCategory.Instance.GetItemType(item.Key);
                // Gold and diamond ids are drawn from their own currency pools, and every other
                // item type is taken from the bag.
                switch (type)
                {
                    case ItemType.Gold:
                        player.UseGold(item.Value, "英雄觉醒");
                        break;
                    case ItemType.Diamond:
                        player.UseDiamond(item.Value, "英雄觉醒");
                        break;
                    default:
                        player.CostItem(item.Key, item.Value, "英雄觉醒");
                        break;
                }
            }

            unit.Awaken += 1;
            TA.LogUnitAwakenUp(player, unit, oldAwaken);
            // 觉醒后触发礼包
            GiftPackComponentSystem.TryPushHeroAwaken(GiftPackComponent.Instance,player.Role,unit);
            // 英雄觉醒成就
            player.Role.AddTaskRecord(TaskType.HeroAwakenUp, 1);
            // The refresh runs after Awaken is incremented, so the effects reflect the new level.
            unit.RefreshAwaken();
            if (unit.Linked > 0)
            {
                // Linked is resolved through the unit's Domain, and if that unit is missing the
                // request still returns success.
                var linked = ((IRoleEntity)unit).Domain.GetUnit(unit.Linked);
                if (linked == null) return ResponseUtil.Success;
                linked.RefreshAwaken();
            }
            
            return ResponseUtil.Success;
        }
    }
}
