/*
 * Box kinds with implicit values counted from None = 0, for example GoblinBox = 1 and Random = 11.
 * Inserting a member mid-list therefore shifts every later value.
 */
namespace ETModel
{
    public enum BoxType
    {
        None,
        GoblinBox, //哥布林宝箱
        FreeBox, //免费宝箱
        FreeHeroBox, //免费英雄箱
        FreeEquipBox, //免费装备箱
        CustomEquipBox, // 定制装备箱 
        ObtainAllBox, //领取宝箱
        TimeBox, // 随机宝箱
        ShopTimeBox, // 限时商城宝箱
        RandomBox, //配置随机
        SpecialRandomBox ,//中文设定配置随机宝箱
        Random,
        Random2,
        NewRandom1,
        NewRandom2,
        Obtain,
        TimeBox2,
        CoinBox,
        UnitExpBox,
        ExpBox,
        DustBox,
        CoreBox,
        GoldRollBox,
        Title,
        Annral,
        Equip,
        EquipRandom,
        Option,
        GoldOption,
        OptionalBox,
        OptionalLimitBox,
    }
}
