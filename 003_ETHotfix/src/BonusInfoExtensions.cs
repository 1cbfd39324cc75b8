/*
 * Fluent helpers that merge rewards into a BonusInfos, each returning the same instance for
 * chaining. Add routes by item type: the four currencies are summed per type, equipment, heroes
 * and skins are stored per class id, and any other type is looked up by its class id so that an
 * item backed by a currency is still summed as that currency. AddAsItem instead stores per class
 * whenever a class id can be found, resolving one from the type when the bonus has none.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static class BonusInfoExtensions
    {
        public static BonusInfos Add(this BonusInfos infos, ItemType type, int amount, int classId, long seed = 0)
        {
            switch (type)
            {
                case ItemType.Gold:
                case ItemType.Diamond:
                case ItemType.Stamina:
                case ItemType.DiamondScore:
                    {
                        infos.AddToType(type, amount);
                        break;
                    }
                case ItemType.Equipment:
                case ItemType.Hero:
                case ItemType.Skin:
                    {
                        infos.AddToClass(type, classId, amount, seed);
                        break;
                    }
                default:
                    {
                        // Types not listed above are resolved through the item table before
                        // deciding how to store them.
                        AddToItems(infos, type, classId, amount, seed);
                        break;
                    }
            }
            return infos;
        }
        private static void AddToItems(this BonusInfos infos, ItemType type, int classId, int amount, long seed = 0)
        {
            // The item table's type for classId decides the route; a currency is summed under that
            // resolved type, anything else is stored under the passed type and class.
            ItemType itemType = ItemConfigCategory.Instance.GetItemType(classId);
            if (CompareUtil.Is(ItemType.Gold, itemType)
                || CompareUtil.Is(ItemType.Diamond, itemType)
                || CompareUtil.Is(ItemType.DiamondScore, itemType)
                || CompareUtil.Is(ItemType.Stamina, itemType))
            {
                infos.AddToType(itemType, amount);
            }
            else
            {
                infos.AddToClass(type, classId, amount, seed);
            }
        }
        public static BonusInfos Add(this BonusInfos infos, BonusInfo bonus)
        {
            return Add(infos, bonus.Type, bonus.Amount, bonus.ClassId, bonus.Seed);
        }
        public static BonusInfos Add(this BonusInfos infos, IList<BonusInfo> bonusList)
        {
            // Each entry goes through the single-bonus Add, so every entry is routed the same way.
            foreach (BonusInfo item in bonusList) { Add(infos, item); }
            return infos;
        }
        public static BonusInfos AddAsItem(this BonusInfos infos, BonusInfo bonus)
        {
            var classId = bonus.ClassId;
            // A ClassId of zero or less means none was given, so the type's item id is tried; only
            // if that is also not positive is the amount summed per type.
            if (classId <= 0) { classId = ItemConfigCategory.Instance.ItemType2ID(bonus.Type); }
            if (classId <= 0) { infos.AddToType(bonus.Type, bonus.Amount); }
            else { infos.AddToClass(bonus.Type, classId, bonus.Amount, bonus.Seed); }
            return infos;
        }
        public static BonusInfos AddAsItem(this BonusInfos infos, List<BonusInfo> bonusList)
        {
            // A null list leaves infos unchanged.
            if (null != bonusList) { foreach (var item in bonusList) { AddAsItem(infos, item); } }
            return infos;
        }
    }
}
