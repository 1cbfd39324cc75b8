/*
 * Daily shop handler whose bonus matches the arena shop's. Gold is scaled by the role's battle
 * progress, and equipment and equipment boxes count toward a global record. Nothing is granted
 * when the final amount is not positive. Each purchase also advances several task and theme
 * counters by the quantity bought.
 */
using ETModel;

namespace ETHotfix
{
    public class Shop_Daily : AShopHandler
    {
        public Shop_Daily(ShopsConfig config) : base(config)
        {
        }

        protected override void DoBonus(Role role , PlayShop shop , PlayShopConfig config , int itemId , int num , int magicType)
        {
            BonusInfo firstBonus = config.GetFirstBonus();
            int amount = firstBonus.Amount * num;
            ItemType itemType = ItemConfigCategory.Instance.GetItemType(firstBonus.ClassId);
            switch (itemType)
            {
                case ItemType.Equip:
                    role.Player.AddGlobalAttrRecord(GlobalAttrRequire.ShopBuyEquip, amount);
                    break;
                case ItemType.Gold:
                    int level1 = role.Profile.BattleChapter;
                    int level2 = role.Profile.BattleLevel - 1;
                    // At level 1 the previous chapter's last level is used; at level 5 it is level
                    // 4 of the same chapter. That level's gold then multiplies the amount.
                    if ( level2 <= 0 )
                    {
                        level1--;
                        level2 = SingleComponent<LevelHelper>.Instance.GetLevelNum(level1);
                    }
                    amount *= SingleComponent<LevelHelper>.Instance.GetLevelGold(level1 , level2);
                    break;
                case ItemType.Box:
                    BoxGroupConfig config1 = BoxConfigCategory.Instance.GetConfig(firstBonus.ClassId);
                    if (CompareUtil.Is(config1.BoxType, BoxType.Equip) || CompareUtil.Is(config1.BoxType, BoxType.EquipRandom))
                    {
                        role.Player.AddGlobalAttrRecord(GlobalAttrRequire.ShopBuyEquip, amount);
                        break;
                    }
                    break;
            }
            if (amount <= 0)
                return;
            RoleExtension.GiveBonus(role, firstBonus.Type, firstBonus.ClassId, amount, this.Name, magicType, firstBonus.Seed);
        }

        /// <summary>
        /// Keeps the base daily task progress, then adds task record 1027, weekly task 2003 and
        /// theme progress 5, each by the quantity.
        /// </summary>
        protected override void AddTaskProg(Role role, int num)
        {
            base.AddTaskProg(role, num);
            RoleExtension.AddTaskRecord(role, 1027, num);
            RoleExtension.AddWeeklyTaskProg(role, 2003, num);
            ThemeExtension.AddThemeProg(role, 5, num);
        }
    }
}
