/*
 * ShowText takes an info string and has an empty body.
 */
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    public class FloatInfoItemComponent
    {
        public static void ShowText(string info)
        {
        }
    }
}
