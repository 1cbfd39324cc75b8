/*
 * Numeric codes for exercise modes (Pve, Pvp), level tiers, reward tiers and themes, and for
 * explore attribute kinds; ExerciseRewardType follows the first two as (mode - 1) * 2 + tier.
 */
namespace ETHotfix
{
    public enum ExerciseType
    {
        None = 0,
        Pve = 1,
        Pvp = 2,
    }

    public enum ExploreAttrType
    {
        None = 0,
        Equip = 1, // 装备
        Sheet = 2, //图纸
        HeavyOil = 3,//            重油
        GreenStardust = 4,//            绿星矿粉
        ResponateCrystal = 5,//            共鸣材料
        OriginalSeal = 6,//            原始封印
        RomotionSeal = 7,//            进阶封印
    }

    public enum ExerciseLevelType
    {
        None = 0,
        Beginning = 1,
        Advanced = 2,
    }

    /// <summary>
    /// Worked example: Pvp (2) at Advanced (2) gives (2 - 1) * 2 + 2 = 4, which is PvpAdvanced; All
    /// (5) lies past the four pairs.
    /// </summary>
    public enum ExerciseRewardType
    {
        PveBeginning = 1,
        PveAdvanced = 2,
        PvpBeginning = 3,
        PvpAdvanced = 4,
        All = 5,
    }

    public enum ExerciseThemeType
    {
        Station = 1,
        DamageDet = 2,
        DamageBear = 3,
        Advanced = 4,
        ExercisePve = 5,
        ExercisePvp = 6
    }
}
