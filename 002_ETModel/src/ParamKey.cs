/*
 * Builds and caches parameter key strings made of "p" and an index, e.g. 3 gives "p3", so repeated
 * calls return the same string instance.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// p#一类的参数描述Key
    /// </summary>
    public static class ParamKey
    {
        public static string GetParam(int index)
        {
            string result;
            if (!s_Params.TryGetValue(index, out result))
            {
                result = $"p{index}";
                s_Params[index] = result;
            }
            return result;
        }

        private static readonly Dictionary<int, string> s_Params = new Dictionary<int, string>();
    }
}
