/*
 * Declares BitFlag, an empty public class with no members.
 */
namespace ETHotfix
{
    public class BitFlag
    {
    }
}
