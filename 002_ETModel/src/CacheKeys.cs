/*
 * Builds prefixed cache key strings and remembers them. CacheKeys keeps one CacheKeyMap per
 * prefix. Each map caches the prefixed string for every string or int key it has seen, so repeated
 * lookups return the same string instance. Locks guard each lookup and insert.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
namespace ETModel
{
    /// <summary>
    /// 内置redis可以查找其Key值信息，防止其内部整形id造成的不统一，借用这个带Prefix的把数据传到另外一个语言不会混乱
    /// </summary>
    public class CacheKeys
    {
        private static readonly ConcurrentDictionary<string, CacheKeyMap> s_Builders = new ConcurrentDictionary<string, CacheKeyMap>();

        public static CacheKeyMap GetBuilder(string key)
        {
            // The lock makes the lookup and the insert a single step, so two threads never create
            // separate maps for the same prefix.
            lock (s_Builders)
            {
                CacheKeyMap builder;
                if (!s_Builders.TryGetValue(key, out builder))
                {
                    builder = new CacheKeyMap(key);
                    s_Builders[key] = builder;
                }
                return builder;
            }
        }

        public static string Get(string prefix, int key)
        {
            return GetBuilder(prefix).Get(key);
        }
        
        public static string Get(string prefix, string key)
        {
            return GetBuilder(prefix).Get(key);
        }
    }
    
    /// <summary>
    /// 关键字映射，带prefix
    /// </summary>
    public class CacheKeyMap
    {
        private string m_Prefix;
        private readonly Dictionary<string, string> m_StrKeys = new Dictionary<string, string>();
        private readonly Dictionary<int, string> m_IntKeys = new Dictionary<int, string>();

        public CacheKeyMap(string prefix)
        {
            m_Prefix = prefix;
        }

        public string Get(string key)
        {
            // Each map locks its two dictionaries separately, so string lookups and int lookups
            // don't block each other.
            lock (m_StrKeys)
            {
                string key2;
                if (!m_StrKeys.TryGetValue(key, out key2))
                {
                    key2 = m_Prefix + key;
                    m_StrKeys[key] = key2;
                }
                return key2;
            }
        }

        public string Get(int key)
        {
            lock (m_IntKeys)
            {
                string str;
                if (!m_IntKeys.TryGetValue(key, out str))
                {
                    // The int key goes through RadixHelper.UID before the prefix is added.
                    str = m_Prefix + RadixHelper.UID(key);
                    m_IntKeys[key] = str;
                }
                return str;
            }
        }
    }
}
