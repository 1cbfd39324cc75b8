/*
 * Two parallel three-state codes, one normal and one tower; No is 0 in both.
 */
namespace ETHotfix
{
    public enum HangTypeNormal
    {
        No = 0,
        Normal_1 = 1,
        Normal_5 = 2,
    }

    public enum HangTypeTower
    {
        No = 0,
        Tower_1 = 1,
        Tower_5 = 2,
    }
}
