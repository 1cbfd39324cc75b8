/*
 * Unit kinds shown for a legion boss, numbered 1 to 3; 0 has no name.
 */
namespace ETHotfix
{
    public enum LegionBossShowUnitType
    {
        Boss = 1,
        Castle = 2,
        Turret = 3,
    }
}
