/*
 * Ladder bonus periods: Day is 1 and Season is 2; an unset field holds 0, which has no name.
 */
namespace ETHotfix
{
    public enum LadderBonusType
    {
        Day = 1,
        Season = 2,
    }
}
