/*
 * Declares an empty class with no members and no base type.
 */
namespace ETHotfix
{
    public class DrawRaceAccuPropConfigCategory
    {
    }
}
