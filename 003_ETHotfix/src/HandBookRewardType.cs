/*
 * Numeric reward kind codes from 0 to 4; Null (0) is the default value.
 */
namespace ETHotfix
{
    public enum HandBookRewardType
    {
        Null=0,
        Item=1,
        Slot=2,
        Unit=3,
        Unlock=4,
    }
}
