/*
 * String helpers: ToKey prefixes an enum name with Broadcast_, and CommonError and Error pass a
 * message on to ResponseUtil and Log. NatDict maps one endpoint string to another.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class StringUtil
    {
        public static string ToKey(this HornType self)
        {
            return "Broadcast_" + self.ToString();
        }

        public static DData CommonError(this string msg) => ResponseUtil.CommonError(msg);

        public static void Error(this string msg) => Log.Error((object)msg);

        // 100-109:10002
        // 110-119:10002
        public static Dictionary<string, string> NatDict = new Dictionary<string, string>()
        {
            { "10.0.20.104:10002", "203.0.113.1:10028"},
            { "10.0.20.110:10002", "203.0.113.2:10026" },
        };
    }
}
