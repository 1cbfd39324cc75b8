/*
 * Uses the player's hero pieces and soul stones in bulk, each stack only as far as free hero slots
 * allow. Ids are snapshotted from the inventory, and free slots are recomputed from the hero bag
 * limit before each item; the loop stops once none remain. Pieces convert at a quality-based piece
 * count and soul stones at CommonConfig.SoulStoneCount. The first non-null UseItem result is
 * returned, otherwise an empty DData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 一键使用英雄碎片和魂石
    /// </summary>
    public class CMD_ITEM_ALL_USE_UNIT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4111;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData result = new DData();
            int heroBagLimit = player.GetHeroBagLimit();
            // With the hero bag already full no piece or stone could be used, so the request fails
            // up front.
            if (player.UnitContainer.GetHerosCount() >= heroBagLimit)
            {
                return ResponseUtil.CommonError("Unit_HeroBagFull");
            }
            List<int> ids = player.Role.Items.ID2Entity.Keys.ToList();
            for (int i = 0; i < ids.Count; i++)
            {
                var cfg = ItemConfigCategory.Instance.Get(ids[i]);
                if (cfg.ItemType.Is(ItemType.UNIT_PIECE | ItemType.SOUL_STONE))
                {
                    // Slots are recomputed on each pass because earlier uses add heroes; at zero
                    // the remaining ids are not examined.
                    int canGetHeroNum = heroBagLimit - player.UnitContainer.GetHerosCount();
                    if (canGetHeroNum == 0)
                    {
                        break;
                    }
                    int num = player.Role.GetItemNum(ids[i]);
                    if (num > 0)
                    {
                        DData ret;
                        if (cfg.ItemType.Is(ItemType.UNIT_PIECE))
                        {
                            // Only pieces with ChildType 1 are used; other piece kinds are
                            // skipped.
                            if (cfg.ChildType == 1)
                            {
                                int pieceNum = ItemHelper.Instance.GetUnitPieceNum(cfg.Quality);
                                if (num < pieceNum)
                                {
                                    continue;
                                }
                                // For pieces num becomes a hero count: with 50 pieces per hero,
                                // 120 pieces and 3 free slots give Math.Min(2, 3) = 2, which is
                                // passed to UseItem.
                                num = Math.Min(num / pieceNum, canGetHeroNum);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (cfg.ItemType.Is(ItemType.SOUL_STONE))
                        {
                            //碎片兑换魂石
                            int exchangeNum = CommonConfig.SoulStoneCount[cfg.Quality];
                            // For soul stones num stays an item count, rounded down to whole
                            // exchanges and capped at free slots times the rate: with a rate of
                            // 10, 37 stones become 30, and 2 free slots cap them at 20.
                            num = num / exchangeNum * exchangeNum;
                            if (num < exchangeNum)
                            {
                                continue;
                            }
                            num = Math.Min(num, canGetHeroNum * exchangeNum);
                        }
                        ret = player.UseItem(ids[i], num);
                        if (ret != null)
                        {
                            return ret;
                        }
                    }
                }
            }

            return result;
        }
    }
}
