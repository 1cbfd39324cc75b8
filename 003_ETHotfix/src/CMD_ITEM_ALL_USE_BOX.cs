/*
 * Opens, in one request, every box item the player owns. It first lists the item ids with a
 * positive count. It then uses each one whose type is a unit, item or gift bag and whose bag is
 * not already marked full. A bit mask, bagFullType, records which bags are full. It starts from
 * the current state and is updated after each use, so later items that would fill a full bag are
 * skipped. The first non-null result from UseItem ends the request, and items used before it stay
 * used.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 采集道具，消费掉宝箱道具(一键行为)
    /// </summary>
    public class CMD_ITEM_ALL_USE_BOX : RoleCommand
    {
        /// <summary>
        /// Message id this command is routed by.
        /// </summary>
        public override ushort GetMsgID()
        {
            return 4110;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData result = new DData();
            int heroBagLimit = player.GetHeroBagLimit();
            // Refuses the whole request only when both limits are hit together: 500 used item
            // slots and the hero limit. If just one bag is full, the other kinds of box can still
            // be opened.
            if (player.Role.GetUsedSpace() >= 500 && player.UnitContainer.GetHerosCount() >= heroBagLimit)
            {
                return ResponseUtil.CommonError("Item_And_Hero_Bag_Full");
            }
            ItemType bagFullType = ItemType.None;
            if (player.UnitContainer.GetHerosCount() >= heroBagLimit)
            {
                bagFullType |= ItemType.UNIT_BAG;
            }
            if (player.Role.GetUsedSpace() >= 500)
            {
                bagFullType |= ItemType.ITEM_BAG;
            }
            // The ids are copied into a list before any item is used, so the loop never enumerates
            // ID2Entity while UseItem is changing the player's items.
            List<int> ids = new List<int>();
            foreach (var pair in player.Role.Items.ID2Entity)
            {
                if (pair.Value.Count > 0)
                {
                    ids.Add(pair.Key);
                }
            }
            for (int i = 0; i < ids.Count; i++)
            {
                var cfg = ItemConfigCategory.Instance.Get(ids[i]);
                // Skips items that are not one of the three bag kinds, and items whose type
                // matches a bag already recorded as full in bagFullType.
                if (cfg.ItemType.Is(ItemType.UNIT_BAG | ItemType.ITEM_BAG | ItemType.GIFT_BAG) && !cfg.ItemType.Is(bagFullType))
                {
                    int num = player.Role.GetItemNum(ids[i]);
                    if (num > 0)
                    {
                        DData ret;
                        // The item-bag test comes first, so a type carrying both item and unit bag
                        // flags takes this branch.
                        if (cfg.ItemType.Is(ItemType.ITEM_BAG))
                        {
                            var boxCfg = BoxConfigCategory.Instance.GetConfig(ids[i]);
                            // Only Random, Option and GoldOption boxes are opened here. Other
                            // item-bag box types are left untouched.
                            if (boxCfg.BoxType == BoxType.Random || boxCfg.BoxType == BoxType.Option || boxCfg.BoxType == BoxType.GoldOption)
                            {
                                bool unlock = true;
                                // An UnlockKind of 0 or less means no unlock is needed.
                                if (boxCfg != null && boxCfg.UnlockKind > 0)
                                {
                                    unlock = player.IsUnlock(boxCfg.UnlockKind);
                                }
                                if (unlock)
                                {
                                    ret = player.UseItem(ids[i], num);
                                    if (ret != null)
                                    {
                                        // A non-null result is an error reply. It stops the loop,
                                        // and boxes already opened in this request are not rolled
                                        // back.
                                        return ret;
                                    }

                                    // Opening a box can fill the item bag. Marking it here makes
                                    // later item-bag boxes be skipped at the type filter.
                                    if (!bagFullType.Is(ItemType.ITEM_BAG) && player.Role.GetUsedSpace() >= 500)
                                    {
                                        bagFullType |= ItemType.ITEM_BAG;
                                    }
                                }
                            }
                        }
                        else if (cfg.ItemType.Is(ItemType.UNIT_BAG))
                        {
                            // For example, a limit of 100 with 97 heroes and 5 boxes held leaves 3
                            // free slots, so only 3 boxes are used.
                            int canGetHeroNum = heroBagLimit - player.UnitContainer.GetHerosCount();
                            if (canGetHeroNum <= 0)
                            {
                                bagFullType |= ItemType.UNIT_BAG;
                                continue;
                            }
                            else
                            {
                                num = Math.Min(num, canGetHeroNum);
                            }
                            ret = player.UseItem(ids[i], num);
                            if (ret != null)
                            {
                                return ret;
                            }
                            if (!bagFullType.Is(ItemType.ITEM_BAG) && player.Role.GetUsedSpace() >= 500)
                            {
                                bagFullType |= ItemType.ITEM_BAG;
                            }
                        }
                        else
                        {
                            // Gift bags are used in full, with no space check before the call.
                            ret = player.UseItem(ids[i], num);
                            if (ret != null)
                            {
                                return ret;
                            }
                            if (!bagFullType.Is(ItemType.ITEM_BAG) && player.Role.GetUsedSpace() >= 500)
                            {
                                bagFullType |= ItemType.ITEM_BAG;
                            }
                        }
                    }
                }
            }

            // Success returns an empty DData.
            return result;
        }
    }
}
