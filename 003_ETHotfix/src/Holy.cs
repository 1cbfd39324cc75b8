/*
 * Handles three client commands for a player's holy items: activating one from an owned unit,
 * raising its level, and rolling it back for diamonds. Activation and upgrade follow the same
 * steps. They fetch the material list for the target level from HolyItemConfigCategory and check
 * every entry before spending any. Then they deduct the materials, write the new state to
 * Role.HolyItems and call RefreshHoly on cached heroes of that unit id. Each successful path
 * queues an EquipHoly extra message carrying the unit id.
 */
namespace ETHotfix
{
    using ETModel;

    /// <summary>
    /// 发送激活圣物消息
    /// </summary>
    public class CMD_HOLY_ITEM_ACTIVE : RoleCommand
    {
        public override ushort GetMsgID() => 6191;

        /// <summary>
        /// The unit is found by its instance id "iid", but every later config and holy-item call
        /// uses req.UnitId, so the holy item is keyed by unit type.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var uid = args.QueryLong("iid");
            var req = player.Role.GetUnit(uid);
            if (req == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // Only units whose linked quality is Red4 or above can be activated; anything lower
            // ends in the else branch with Data_Error.
            if (req.GetLinkUnitQuality().IsQualityGreaterOrEqual(Quality.Red4))
            {
                // Level 0 of the upgrade table holds the activation cost; an empty or missing list
                // is a config error rather than a free activation.
                var (itemTypes, itemCnts) = HolyItemConfigCategory.Instance.GetUpgradeItemAndCount(req.UnitId, 0);
                if (itemTypes == null || itemTypes.Length == 0 || itemCnts == null || itemCnts.Length == 0)
                {
                    return ResponseUtil.CommonError("Data_Error");
                }

                // Every entry is checked before any is spent, so a shortage in a later entry
                // leaves earlier items untouched; a zero item type counts as bad config.
                for (var i = 0; i < itemTypes.Length; i++)
                {
                    if (itemTypes[i] == 0)
                    {
                        return ResponseUtil.CommonError("Data_Error");
                    }
                    if (player.GetItemNum(itemTypes[i]) < itemCnts[i])
                    {
                        return ResponseUtil.CommonError("HolyItem_UpgradeItem_Deficiency");
                    }
                }

                for (var i = 0; i < itemTypes.Length; i++)
                {
                    player.Role.CostItem(itemTypes[i], itemCnts[i], "圣物升级", true);
                }

                player.Role.HolyItems.AddHolyItem(req.UnitId);
                // The null-conditional calls skip an absent hero list and heroes with no Unit.
                player.Role.CacheUnits.GetHeroes(req.UnitId)?.ForEach(v => v.Unit?.RefreshHoly());
                player.Role.AddTaskRecord(1111);

                TA.LogHolyItemActive(player, req.UnitId);
            }
            else
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            player.AddExtraMessage(GameMessage.MessageType.EquipHoly, req.UnitId);
            return ResponseUtil.Success;
        }
    }

    /// <summary>
    /// 提升圣物等级
    /// </summary>
    public class CMD_HOLY_ITEM_UPGRADE : RoleCommand
    {
        public override ushort GetMsgID() => 6192;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var cfgId = args.QueryInt("UnitId");

            var holyItem = player.GetHolyItem(cfgId);
            var hCfg = HolyItemConfigCategory.Instance.Get(cfgId);
            // The config is checked before ownership, so an unknown id reports Data_Error even
            // when the player owns no such item.
            if (hCfg == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (holyItem == null)
            {
                return ResponseUtil.CommonError("HolyItem_UnLock");
            }

            var lv = holyItem.Level;
            if (lv >= hCfg.MaxLevel)
            {
                return ResponseUtil.CommonError("HolyItem_MaxLevel");
            }

            // Costs are keyed by the target level: an item at level 3 pays the level 4 entry, and
            // a level already at MaxLevel was refused above.
            var (itemTypes, itemCnts) = HolyItemConfigCategory.Instance.GetUpgradeItemAndCount(cfgId, lv + 1);
            if (itemTypes == null || itemTypes.Length == 0 || itemCnts == null || itemCnts.Length == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            for (var i = 0; i < itemTypes.Length; i++)
            {
                if (itemTypes[i] == 0)
                {
                    return ResponseUtil.CommonError("Data_Error");
                }
                if (player.GetItemNum(itemTypes[i]) < itemCnts[i])
                {
                    return ResponseUtil.CommonError("HolyItem_UpgradeItem_Deficiency");
                }
            }

            for (var i = 0; i < itemTypes.Length; i++)
            {
                player.Role.CostItem(itemTypes[i], itemCnts[i], "圣物升级", true);
            }

            player.Role.HolyItems.SetHolyItemLevel(cfgId, lv + 1);
            player.Role.CacheUnits.GetHeroes(cfgId)?.ForEach(v => v.Unit?.RefreshHoly());
            player.Role.SetTaskMaxRecord(1112, lv + 1);

            player.AddExtraMessage(GameMessage.MessageType.EquipHoly, cfgId);

            if (player.IsUnlockResonanceHoly())
            {
                // Resonance is recomputed when CheckResonanceHolyItem accepts this item or its new
                // level reaches the resonance HolyLevel, e.g. going from 4 to 5 with HolyLevel 5.
                if (player.ResonanceInfo.CheckResonanceHolyItem(cfgId) || lv + 1 >= player.ResonanceInfo.HolyLevel)
                {
                    player.ResonanceInfo.RefreshHolyResonance();
                }
            }

            return ResponseUtil.Success;
        }
    }

    /// <summary>
    /// 圣物等级回退
    /// </summary>
    public class CMD_HOLY_ITEM_ROLLBACK : RoleCommand
    {
        public override ushort GetMsgID() => 6193;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var cfgId = args.QueryInt("unitId");

            var holyItem = player.GetHolyItem(cfgId);
            // A missing holy item maps to the sentinel -1, which is rejected as locked.
            var lv = holyItem?.Level ?? -1;
            if (lv == -1)
            {
                return ResponseUtil.CommonError("HolyItem_UnLock");
            }

            if (!player.Role.CheckCost(CurrencyType.Diamond, 500))
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }
            // The flat 500-diamond fee is taken before RollbackHolyItem runs.
            player.Role.Cost(CurrencyType.Diamond, 500, "圣物回退");
            player.RollbackHolyItem(cfgId, "圣物回退");
            player.AddExtraMessage(GameMessage.MessageType.EquipHoly, cfgId);
            return ResponseUtil.Success;
        }
    }
}
