/*
 * Arena shop handler whose bonus differs from the base. Gold is scaled by the role's battle
 * progress, and equipment bought directly or through equipment boxes counts toward a global
 * attribute record. The amount check comes after that scaling, so the grant uses the final amount
 * and the bonus class id.
 */
using ETModel;

namespace ETHotfix
{
    public class Shop_Arena : AShopHandler
    {
        public Shop_Arena(ShopsConfig config) : base(config)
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
                    // Equipment counts use the raw amount, before any gold scaling.
                    role.Player.AddGlobalAttrRecord(GlobalAttrRequire.ShopBuyEquip, amount);
                    break;
                case ItemType.Gold:
                    int level1 = role.Profile.BattleChapter;
                    int level2 = role.Profile.BattleLevel - 1;
                    // Gold uses the level before the current one, falling back to the last level
                    // of the previous chapter at level 1. For example, chapter 3 level 1 gives
                    // chapter 2 at its GetLevelNum count, while chapter 3 level 5 gives chapter 3
                    // level 4.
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
    }
}
