/*
 * Maps logical store names such as Global or Account to RedisProxyComponent connections, and holds
 * JSON and IRedisText conversion helpers. Register creates one proxy for each distinct RedisConfig
 * and points a type name at it, so several names can share one connection.
 * GetConnection(RedisConfig) also creates proxies for unregistered configs and records them as
 * external, so ClearExternal can drop them. The named properties return null until Register has
 * run for that name. The name, guid, dist and history helpers read through the GLOBAL and DIST
 * connections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using static ETModel.Serializer;

namespace ETModel
{
    public class Redis
    {
        public static readonly int MaxRetryTimes = 5;
        /// <summary>
        /// Maps a type name to its proxy. Only Register fills it.
        /// </summary>
        static readonly Dictionary<string, RedisProxyComponent> s_Internal = new Dictionary<string, RedisProxyComponent>();
        /// <summary>
        /// Holds every created proxy, keyed by config, and Cleanup disposes proxies through it.
        /// RedisConfig's equality decides whether two configs share a proxy.
        /// </summary>
        static readonly Dictionary<RedisConfig, RedisProxyComponent> s_Proxys = new Dictionary<RedisConfig, RedisProxyComponent>();

        /// <summary>
        /// Holds the proxies made by GetConnection(RedisConfig). The same objects are also in
        /// s_Proxys.
        /// </summary>
        static readonly Dictionary<RedisConfig, RedisProxyComponent> s_External = new Dictionary<RedisConfig, RedisProxyComponent>();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<string> GetNameByGuid(string guid)
        {
            return GLOBAL.GetHashAsync("guid2name", guid);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<List<string>> GetNamesByGuid(string[] guids)
        {
            return GLOBAL.GetMultiHashAsync("guid2name", guids);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<string> GetGuidByName(string name)
        {
            return GLOBAL.GetHashAsync("name2guid", name);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<List<string>> GetGuidsByName(string[] names)
        {
            return GLOBAL.GetMultiHashAsync("name2guid", names);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<DData> GetDists()
        {
            return DIST.LoadDDataAsync(App.LOGIN_DIST());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<Dictionary<string, DData>> GetDists(string[] dists)
        {
            return DIST.LoadDDataMultiAsync(App.LOGIN_DIST(), dists);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<DData> GetDist(string dist)
        {
            return DIST.LoadDDataAsync(App.LOGIN_DIST(), dist);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask SaveDists(DData dists)
        {
            return DIST.SafeSaveDDataAsync(App.LOGIN_DIST(), dists);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<DData> GetHistory(string account)
        {
            return DIST.LoadDDataAsync(App.LOGIN_HISTORY(account));
        }

        /// <summary>
        /// Each access looks the name up again. For an unregistered name the property is null, so a
        /// call such as ACCOUNT.LoadDDataAsync would throw NullReferenceException.
        /// </summary>
        public static RedisProxyComponent GLOBAL => GetConnection("Global");
        public static RedisProxyComponent DIST => GetConnection("Dist");
        public static RedisProxyComponent ACCOUNT => GetConnection("Account");
        public static RedisProxyComponent LOGIN => GetConnection("Login");
        public static RedisProxyComponent USER => GetConnection("User");
        public static RedisProxyComponent COMMON => GetConnection("Common");
        public static RedisProxyComponent CROSS => GetConnection("Cross");
        public static RedisProxyComponent REGION => GetConnection("Region");

        /// <summary>
        /// Disposing through s_Proxys covers both registered and external proxies, because both
        /// kinds are added there. The other two maps are only cleared.
        /// </summary>
        public static void Cleanup()
        {
            foreach (var kv in s_Proxys)
                kv.Value.Dispose();

            s_Proxys.Clear();
            s_Internal.Clear();
            s_External.Clear();
        }

        public static void ClearExternal()
        {
            foreach (var kv in s_External)
            {
                // Removed from s_Proxys before disposal, so a later GetConnection(config) builds a
                // fresh proxy instead of returning the disposed one.
                s_Proxys.Remove(kv.Key);
                kv.Value.Dispose();
            }

            s_External.Clear();
        }

        /// <summary>
        /// Register("Account", c) followed by Register("User", c) creates one proxy that both names
        /// share. Registering a name again only overwrites its mapping and disposes nothing.
        /// </summary>
        public static void Register(string type, RedisConfig config)
        {
            if(!s_Proxys.TryGetValue(config, out var proxy))
            {
                proxy = ComponentFactory.Create<RedisProxyComponent, RedisConfig>(config, true);
                s_Proxys.Add(config, proxy);
            }
            
            s_Internal[type] = proxy;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static RedisProxyComponent GetConnection(string type)
        {
            if (s_Internal.TryGetValue(type, out var proxy))
            {
                return proxy;
            }

            return null;
        }

        /// <summary>
        /// Returns any existing proxy for the config, including one made by Register. Only a newly
        /// created proxy is tracked as external.
        /// </summary>
        public static RedisProxyComponent GetConnection(RedisConfig config)
        {
            if (s_Proxys.TryGetValue(config, out var proxy))
            {
                return proxy;
            }

            proxy = ComponentFactory.Create<RedisProxyComponent, RedisConfig>(config, true);
            s_External[config] = proxy;
            s_Proxys[config] = proxy;
            return proxy;
        }

        public static string Serialize(object value)
        {
            // Single values go through the suffixed JSON form, and Deserialize below reads text
            // with JsonText.
            return JsonText.SerializeWithSuffix(value);
        }

        public static object Deserialize(string text)
        {
            return JsonText.Deserialize(text, 0);
        }

        public static T Deserialize<T>(string text)
        {
            return JsonText.Deserialize<T>(text, 0);
        }

        /// <summary>
        /// Serializes each value separately, so every hash field holds its own JSON text.
        /// RestoreDDataFromHash reverses this. A null input gives null, and an empty input gives an
        /// empty result.
        /// </summary>
        public static Dictionary<string, string> ConvertDDataToHash(DData data)
        {
            if (data == null)
                return null;
            Dictionary<string, string> dictionary = new Dictionary<string, string>(data.Count);
            foreach (var pair in data)
                dictionary.Add(pair.Key, Serialize(pair.Value));
            return dictionary;
        }

        public static DData RestoreDDataFromHash(Dictionary<string, string> dict)
        {
            if (dict == null)
                return null;
            DData data = new DData(dict.Count);
            foreach (var pair in dict)
                data.Add(pair.Key, Deserialize(pair.Value));
            return data;
        }

        public static string ToText<T>(T value) where T : Serializer.IRedisText, new()
        {
            return value.ToRedisText();
        }

        /// <summary>
        /// Builds a new T and fills it from the text, which is why T needs a parameterless
        /// constructor.
        /// </summary>
        public static T FromText<T>(string text) where T : Serializer.IRedisText, new()
        {
            var result = new T();
            result.FromRedisText(text);
            return result;
        }

        /// <summary>
        /// A null dictionary gives null. Each entry is parsed into its own new T, and keys are kept
        /// unchanged.
        /// </summary>
        public static Dictionary<string, T> FromHashText<T>(Dictionary<string, string> dict) where T : Serializer.IRedisText, new()
        {
            if (dict == null)
                return null;

            var output = new Dictionary<string, T>();
            foreach (var entry in dict)
            {
                var val = new T();
                val.FromRedisText(entry.Value);
                output.Add(entry.Key, val);
            }

            return output;
        }

        public static Dictionary<string, string> ToHashText<T>(Dictionary<string, T> dict) where T : Serializer.IRedisText
        {
            if (dict == null)
                return null;

            Dictionary<string, string> output = new Dictionary<string, string>();
            foreach (var kv in dict)
            {
                output.Add(kv.Key, kv.Value.ToRedisText());
            }
            return output;
        }

        /// <summary>
        /// The output follows the input's enumeration order, with capacity preset to its count. A
        /// null input gives null.
        /// </summary>
        public static List<T> FromListText<T>(ICollection<string> list) where T : Serializer.IRedisText, new()
        {
            if (list == null)
                return null;

            List<T> output = new List<T>(list.Count);
            foreach (var str in list)
            {
                var val = new T();
                val.FromRedisText(str);
                output.Add(val);
            }

            return output;
        }

        /// <summary>
        /// The inverse of FromListText. Each item's ToRedisText becomes one string in the same
        /// order.
        /// </summary>
        public static List<string> ToListText<T>(ICollection<T> list) where T : Serializer.IRedisText
        {
            if (list == null)
                return null;

            List<string> output = new List<string>(list.Count);
            foreach (var kv in list)
            {
                output.Add(kv.ToRedisText());
            }

            return output;
        }
    }
}
