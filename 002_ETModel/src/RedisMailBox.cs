/*
 * Defines a mailbox store kept in Redis, plus the RedisMailData snapshot that range reads return.
 * RedisMailBox is abstract: subclasses supply the core operations, keyed by a string mailbox and a
 * string index, each in an async ETTask form and a blocking form. The base adds overloads that
 * turn int or long indexes and lists into string arrays before delegating to those core
 * operations. The base also reads the mailbox version itself, from a hash named mailbox:m:ver with
 * Type as the field, and builds per-type hash ids as mailbox:m:Type.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Result of a range read: a version number together with the entries as string-to-string
    /// pairs.
    /// </summary>
    public class RedisMailData
    {
        public long Version;
        public Dictionary<string, string> Datas;
    }


    public abstract class RedisMailBox : Component
    {
        /// <summary>
        /// DBType selects the Redis connection. Type names this mailbox kind and serves both as the
        /// field in the version hash and as the suffix in GetHashId.
        /// </summary>
        protected string DBType;
        public string Type;

        /// <summary>
        /// Each access looks the connection up through Redis.GetConnection, using the DBType value
        /// at that moment; nothing is cached here.
        /// </summary>
        public RedisProxyComponent Redis => ETModel.Redis.GetConnection(DBType);

        public abstract ETTask<long> WriteAsync(string mailbox, string content);
        public abstract ETTask<long> WriteMultiAsync(string mailbox, string[] contents);

        public ETTask<long> WriteMultiAsync(string mailbox, List<string> contents) => WriteMultiAsync(mailbox, contents.ToArray());

        public abstract ETTask<bool> ContainsAsync(string mailbox, string index);
        public ETTask<bool> ContainsAsync(string mailbox, long index) => ContainsAsync(mailbox, index.ToString());

        public abstract ETTask<string> ReadAsync(string mailbox, string index);
        public ETTask<string> ReadAsync(string mailbox, long index) => ReadAsync(mailbox, index.ToString());


        public abstract ETTask<List<string>> ReadMultiAsync(string mailbox, string[] list);


        public ETTask<List<string>> ReadMultiAsync(string mailbox, List<string> list) => ReadMultiAsync(mailbox, list.ToArray());

        /// <summary>
        /// Converts each number to its decimal string, keeping order, then delegates; e.g. [3, 17]
        /// becomes ["3","17"]. Unlike the delete overloads there is no empty check, so an empty
        /// list still reaches the abstract read as a zero-length array.
        /// </summary>
        public ETTask<List<string>> ReadMultiAsync(string mailbox, IList<int> list)
        {
            var data = new string[list.Count];
            for (var i = 0; i < data.Length; i++)
            {
                data[i] = list[i].ToString();
            }
            return ReadMultiAsync(mailbox, data);
        }
        public ETTask<List<string>> ReadMultiAsync(string mailbox, IList<long> list)
        {
            var data = new string[list.Count];
            for (var i = 0; i < data.Length; i++)
            {
                data[i] = list[i].ToString();
            }
            return ReadMultiAsync(mailbox, data);
        }

        public abstract ETTask<RedisMailData> ReadRangeAsync(string mailbox, long fromVer);


        /// <summary>
        /// Reading all is a range read that starts from version 0.
        /// </summary>
        public ETTask<RedisMailData> ReadAllAsync(string mailbox) => ReadRangeAsync(mailbox, 0);

        /// <summary>
        /// Reads field Type of the version hash. A missing or empty field counts as version 0;
        /// otherwise the text goes through long.Parse, which throws FormatException on non-numeric
        /// content. Example: mailbox "u:1001" with Type "mail" reads field "mail" of
        /// "u:1001:m:ver", and a stored "42" gives 42.
        /// </summary>
        public async ETTask<long> GetVersionAsync(string mailbox)
        {
            var result = await Redis.GetHashAsync(GetVersionHash(mailbox), Type);
            if (string.IsNullOrEmpty(result))
                return 0;
            return long.Parse(result);
        }

        public abstract ETTask DeleteAsync(string mailbox, string index);
        public ETTask DeleteAsync(string mailbox, long index) => DeleteAsync(mailbox, index.ToString());

        public abstract ETTask DeleteMultiAsync(string mailbox, string[] list);


        /// <summary>
        /// A null or empty list is skipped here, so these overloads never call the abstract
        /// string[] form with nothing to delete. Calling the string[] form directly bypasses this
        /// check.
        /// </summary>
        public async ETTask DeleteMultiAsync(string mailbox, List<string> list)
        {
            if (list != null && list.Count > 0)
                await DeleteMultiAsync(mailbox, list.ToArray());
        }

        /// <summary>
        /// Same guard, then each number becomes its decimal string in list order.
        /// </summary>
        public async ETTask DeleteMultiAsync(string mailbox, IList<int> list)
        {
            if (list != null && list.Count > 0)
            {
                var data = new string[list.Count];
                for (var i = 0; i < data.Length; i++)
                {
                    data[i] = list[i].ToString();
                }
                await DeleteMultiAsync(mailbox, data);
            }
        }

        public async ETTask DeleteMultiAsync(string mailbox, IList<long> list)
        {
            if (list != null && list.Count > 0)
            {
                var data = new string[list.Count];
                for (var i = 0; i < data.Length; i++)
                {
                    data[i] = list[i].ToString();
                }
                await DeleteMultiAsync(mailbox, data);
            }
        }


        public abstract ETTask UpdateAsync(string mailbox, string index, string content);
        public ETTask UpdateAsync(string mailbox, long index, string content) => UpdateAsync(mailbox, index.ToString(), content);

        public abstract ETTask UpdateMultiAsync(string mailbox, Dictionary<string, string> pairs);

        /// <summary>
        /// Blocking counterparts of the async members. The base overloads below mirror the async
        /// ones, including the empty-list guards on delete and the missing-version-means-0 rule.
        /// </summary>
        public abstract long Write(string mailbox, string content);
        public abstract long WriteMulti(string mailbox, string[] contents);

        public long WriteMulti(string mailbox, List<string> contents) => WriteMulti(mailbox, contents.ToArray());
        
        public abstract bool Contains(string mailbox, string index);
        public bool Contains(string mailbox, long index) => Contains(mailbox, index.ToString());

        public abstract string Read(string mailbox, string index);
        public string Read(string mailbox, long index) => Read(mailbox, index.ToString());


        public abstract List<string> ReadMulti(string mailbox, string[] list);


        public List<string> ReadMulti(string mailbox, List<string> list) => ReadMulti(mailbox, list.ToArray());

        public List<string> ReadMulti(string mailbox, IList<int> list)
        {
            var data = new string[list.Count];
            for (var i = 0; i < data.Length; i++)
            {
                data[i] = list[i].ToString();
            }
            return ReadMulti(mailbox, data);
        }
        public List<string> ReadMulti(string mailbox, IList<long> list)
        {
            var data = new string[list.Count];
            for (var i = 0; i < data.Length; i++)
            {
                data[i] = list[i].ToString();
            }
            return ReadMulti(mailbox, data);
        }

        public abstract RedisMailData ReadRange(string mailbox, long fromVer);

        public RedisMailData ReadAll(string mailbox) => ReadRange(mailbox, 0);

        public long GetVersion(string mailbox)
        {
            var result = Redis.GetHash(GetVersionHash(mailbox), Type);
            if (string.IsNullOrEmpty(result))
                return 0;
            return long.Parse(result);
        }

        /// <summary>
        /// The version hash and every type hash share the mailbox:m: prefix. For mailbox "u:1001",
        /// the version hash is "u:1001:m:ver" and Type "mail" gives "u:1001:m:mail". A Type of
        /// "ver" would make GetHashId equal the version hash.
        /// </summary>
        public static string GetVersionHash(string mailbox) => mailbox + ":m:" + "ver";
        public static string GetHashId(string mailbox, string type) => mailbox + ":m:" + type;
        /// <summary>
        /// The instance form uses this mailbox's own Type, while the static form takes any type.
        /// </summary>
        public string GetHashId(string mailbox) => mailbox + ":m:" + Type;

        public abstract void Delete(string mailbox, string index);
        public void Delete(string mailbox, long index) => Delete(mailbox, index.ToString());


        public void DeleteMulti(string mailbox, List<string> list)
        {
            if (list != null && list.Count > 0)
                DeleteMulti(mailbox, list.ToArray());
        }

        public void DeleteMulti(string mailbox, IList<int> list)
        {
            if (list != null && list.Count > 0)
            {
                var data = new string[list.Count];
                for (var i = 0; i < data.Length; i++)
                {
                    data[i] = list[i].ToString();
                }
                DeleteMulti(mailbox, data);
            }
        }

        public void DeleteMulti(string mailbox, IList<long> list)
        {
            if (list != null && list.Count > 0)
            {
                var data = new string[list.Count];
                for (var i = 0; i < data.Length; i++)
                {
                    data[i] = list[i].ToString();
                }
                DeleteMulti(mailbox, data);
            }
        }

        public abstract void DeleteMulti(string mailbox, string[] list);


        public abstract void Update(string mailbox, string index, string content);
        public void Update(string mailbox, long index, string content) => Update(mailbox, index.ToString(), content);

        public abstract void UpdateMulti(string mailbox, Dictionary<string, string> pairs);
    }
}
