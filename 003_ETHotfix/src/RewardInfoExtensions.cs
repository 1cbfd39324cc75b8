/*
 * Adds overloads on RewardInfos that turn item types, bonuses, whole reward sets and bonus lists
 * into the id-based Add call. Item types are resolved to ids through ItemConfigCategory.Instance,
 * so that category must be loaded before any overload that resolves a type is called.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public static class RewardInfoExtensions
    {
        public static void Add(this RewardInfos self, ItemType type, long num, int magicType = 0)
        {
            var id = ItemConfigCategory.Instance.ItemType2ID(type);
            
            self.Add(id, num, magicType);
        }

        public static void Add(this RewardInfos self, BonusInfo bonus, int magicType = 0)
        {
            // A positive ClassId is used directly as the item id; otherwise the id is looked up
            // from the bonus type.
            if (bonus.ClassId > 0)
            {
                self.Add(bonus.ClassId, bonus.Amount, magicType);
                return;
            }

            var id = ItemConfigCategory.Instance.ItemType2ID(bonus.Type);
            self.Add(id, bonus.Amount, magicType);
        }

        public static void Add(this RewardInfos self, RewardInfos infos)
        {
            // Copies the entries of both Rewards and ExtRewards into self, one value at a time.
            foreach (var pair in infos.Rewards)
            {
                self.Add(pair.Value);
            }
            foreach (var pair in infos.ExtRewards)
            {
                self.Add(pair.Value);
            }
        }

        public static void AddRange(this RewardInfos self, List<BonusInfo> bonusList, int magicType = 0)
        {
            // A null or empty list adds nothing.
            if (bonusList == null || bonusList.Count == 0)
            {
                return;
            }

            foreach (var bonus in bonusList)
            {
                self.Add(bonus, magicType);
            }
        }
    }
}
