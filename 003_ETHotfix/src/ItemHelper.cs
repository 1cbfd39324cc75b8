/*
 * Handles item id arithmetic and display rules. Piece ids are derived from unit or item ids by
 * fixed multipliers, and building material and cost are looked up from CommonConfig arrays by
 * level. Items are also classified for display race, review hiding and the piece corner mark.
 * ItemHelper is a single component whose Awake does nothing, and several lookups are static.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ItemHelperAwakeSystem : AwakeSystem<ItemHelper>
    {
        public override void Awake(ItemHelper self)
        {
            self.Awake();
        }
    }

    [HideInHierarchy]
    public class ItemHelper : SingleComponent<ItemHelper>
    {
        public void Awake()
        {
        }

        /// <summary>
        /// 建筑升级所需材料
        /// </summary>
        public int GetBuildingMaterail(int level)
        {
            // Returns the material for the first threshold above level; past every threshold, the
            // last entry is used. E.g. with thresholds [10, 20], level 5 gives entry 0, level 15
            // entry 1, and level 25 entry 1.
            var index = 0;
            for (var i = 0; i < CommonConfig.BuildingMaterialUpgrade.Length; i++)
            {
                index = i;
                if (level < CommonConfig.BuildingMaterialUpgrade[i])
                {
                    break;
                }
            }

            return CommonConfig.BuildingMaterialItem[index];
        }

        /// <summary>
        /// 建筑升级消耗材料
        /// </summary>
        public int GetBuildingMaterailCost(int level)
        {
            // count is fixed at 1, so this is the cost of a single level: stepCount is at least 1,
            // and the loop ends after charging one level. E.g. level 23 and level 29 both charge
            // BuildingMaterialCost[2 % Length].
            var cost = 0;
            var count = 1;
            while (count > 0)
            {
                var stepCount = 10 - level % 10;
                var stepIndex = level / 10 % CommonConfig.BuildingMaterialCost.Length;
                var stepCost = CommonConfig.BuildingMaterialCost[stepIndex];

                if (count >= stepCount)
                {
                    cost += stepCount * stepCost;
                    level += stepCount;
                    count -= stepCount;
                }
                else //count < stepCount
                {
                    cost += count * stepCost;
                    count = 0;
                }
            }

            return cost;
        }

        public int GetUnitPieceID(int unitID)
        {
            // Reversed by GetUnitID: unit 12 gives piece 1201, and 1201 / 100 is 12.
            return (unitID * 100) + 1;
        }

        public int GetUnitPieceNum(int quality)
        {
            return CommonConfig.Card2Piece[quality];
        }

        public (UnitRace, bool) GetItemShowInfo(ItemType itemType, int itemId)
        {
            var race = UnitRace.None;
            switch (itemType)
            {
                case ItemType.Chip:
                {
                    // Chips with child type 1 are unit pieces, so the unit id comes from
                    // GetUnitID.
                    if (ItemConfigCategory.Instance.GetChildType(itemId) == 1)
                    {
                        var unitId = GetUnitID(itemId);
                        race = UnitConfigCategory.Instance.GetUnitRace(unitId);
                    }

                    break;
                }
                case ItemType.DroneContainer:
                {
                    // A container id ending in a non-zero digit uses that digit as the race.
                    if (itemId % 10 != 0)
                    {
                        race = (UnitRace)(itemId % 10);
                    }

                    break;
                }
                case ItemType.Unit:
                {
                    race = UnitConfigCategory.Instance.GetUnitRace(itemId);
                    break;
                }
                default:
                {
                    if (ItemConfigCategory.Instance.IsUnitQualityUpItem(itemId))
                    {
                        race = (UnitRace)ItemConfigCategory.Instance.Get(itemId).ChildType;
                    }

                    break;
                }
            }

            return (race, IsChip(itemType));
        }

        /// <summary>
        /// 是否在审核屏蔽
        /// </summary>
        public bool HideInReview(Player player, int itemId)
        {
            return this.HideInReview(itemId, player.IsInReviewHide);
        }

        /// <summary>
        /// Item 1295 is first checked against unlock 155, whatever the review mode. Otherwise only
        /// review mode hides items: the listed ids, items flagged HideInReview in config, or items
        /// CollageHelper hides.
        /// </summary>
        private bool HideInReview(int itemId, bool isReview)
        {
            //先验证解开,再验证审核模式
            var unlock = 0;
            switch (itemId)
            {
                case 1295:
                {
                    unlock = 155;
                    break;
                }
            }

            if (unlock != 0 && SingleComponent<UnlockHelper>.Instance.HideInReview(unlock, isReview))
            {
                return true;
            }

            if (!isReview)
            {
                return false;
            }

            switch (itemId)
            {
                case 1011:
                case 1016:
                case 1019:
                case 1217:
                case 1218:
                    return true;
                default:
                {
                    var itemConfig = ItemConfigCategory.Instance.Get(itemId);
                    if (itemConfig != null && itemConfig.HideInReview)
                    {
                        return true;
                    }

                    if (CollageHelper.Instance.HideInReview(itemId, isReview))
                    {
                        return true;
                    }

                    return false;
                }
            }
        }

        public string GetItemName(int id)
        {
            return id.ToString();
        }

        public static int GetPieceId(int id)
        {
            // Reversed by GetPieceItemId: id 205 gives 2051, and 2051 / 10 is 205.
            return (id * 10) + 1;
        }

        public static int GetPieceItemId(int pieceID)
        {
            return pieceID / 10;
        }
        public static int GetUnitID(int pieceID)
        {
            return pieceID / 100;
        }

        public static bool IsChip(ItemType itemType)
        {
            if (itemType == ItemType.Chip || itemType == ItemType.UnitChip)
            {
                return true;
            }

            return false;
        }

        public static bool IsCollectionMateria(int item)
        {
            switch (item)
            {
                case 1406:
                case 1407:
                case 1408:
                case 1409:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Chips always get the mark. A box gets it only when every entry has an item config and is
        /// a chip, and an empty box also qualifies because 0 equals 0.
        /// </summary>
        public static bool CheckPieceCorner(int itemId)
        {
            //角标碎片
            var other = ItemConfigCategory.Instance.Get(itemId);
            if (other != null)
            {
                //碎片 or 碎片盒
                if (IsChip(other.ItemType))
                {
                    return true;
                }

                if (other.ItemType == ItemType.Box)
                {
                    //牌盒
                    var config = BoxConfigCategory.Instance.GetConfig(itemId);
                    if (config != null)
                    {
                        var items = config.GetItems();
                        var chipCount = 0;
                        foreach (var item in items)
                        {
                            var itemCfg = ItemConfigCategory.Instance.Get(item.ClassId);
                            if (itemCfg != null)
                            {
                                if (!IsChip(itemCfg.ItemType))
                                {
                                    return false;
                                }

                                chipCount++;
                            }
                        }

                        return chipCount == items.Count;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Null means the id passes. Any non-positive id returns "Data_Error".
        /// </summary>
        public static string CheckItem(int item)
        {
            if (item <= 0)
            {
                return "Data_Error";
            }

            return null;
        }
    }
}
