/*
 * Turns record type ids into key strings and caches every result in static dictionaries. Each
 * type, or each type and subtype pair, maps to one string or one BitFlagValue built from the int
 * extension UID.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 记录类型
    /// </summary>
    public static class RecordKey
    {
        /// <summary>
        /// 最大状态值
        /// </summary>
        public const int MAX_STATUS = 1000;

        private static Dictionary<int, string> s_Type2Keys = new Dictionary<int, string>();
        private static Dictionary<int, Dictionary<int, string>> s_Type2Keys2 = new Dictionary<int, Dictionary<int, string>>();
        private static Dictionary<int, BitFlagValue> s_Type2FlagValues = new Dictionary<int, BitFlagValue>();

        public static string GetKey(int type)
        {
            string key;
            if (!s_Type2Keys.TryGetValue(type, out key))
            {
                key = type.UID();
                s_Type2Keys[type] = key;
            }
            return key;
        }

        public static string GetKey(int type, int subType)
        {
            Dictionary<int, string> d;
            if (!s_Type2Keys2.TryGetValue(type, out d))
            {
                d = new Dictionary<int, string>();
                s_Type2Keys2[type] = d;
            }

            string key;
            if (!d.TryGetValue(subType, out key))
            {
                // The pair key joins both UIDs with an underscore; the inner dictionary for each
                // type is created on first use.
                key = type.UID() + "_" + subType.UID();
                d[subType] = key;
            }
            return key;
        }

        public static BitFlagValue GetFlagValue(int type)
        {
            BitFlagValue value;
            if (!s_Type2FlagValues.TryGetValue(type, out value))
            {
                // The same BitFlagValue instance is returned for a type on every call, so all
                // callers share it; its prefix is the type UID followed by an underscore.
                value = new BitFlagValue(type.UID() + "_");
                s_Type2FlagValues[type] = value;
            }
            return value;
        }

        /// <summary>
        /// 是否是状态记录
        /// </summary>
        public static bool IsStatusM(int type)
        {
            // Every type up to and including 1000 counts as a status record, zero and negative
            // types too.
            return type <= MAX_STATUS;
        }
    }
}
