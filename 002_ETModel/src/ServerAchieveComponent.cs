/*
 * Singleton state for server achievements: entries by ID, a type-to-value index of the same
 * entries, per-type maxima, a dirty set, a version, a hash key and a scanner. It has no logic of
 * its own.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 服务器成就：统计某些行为实施条件。共统计两个级别：type大类、no具体数值，即某类行为的某个具体数值。
    /// </summary>
    public class ServerAchieveComponent : SingleComponent<ServerAchieveComponent>
    {
        public string HASH_KEY;
        public long Version;
        public Dictionary<int, int> Type2Max = new Dictionary<int, int>();
        public Dictionary<long, ServerAchieve> Datas = new Dictionary<long, ServerAchieve>();
        /// <summary>
        /// 每个大类下，具体数值的成就数据
        /// </summary>
        public Dictionary<int, Dictionary<int, ServerAchieve>> Type2Achieves = new Dictionary<int, Dictionary<int, ServerAchieve>>();
        /// <summary>
        /// ServerAchieve does not override Equals, so this set compares entries by reference.
        /// </summary>
        public HashSet<ServerAchieve> Dirties = new HashSet<ServerAchieve>();
        public Scanner Scanner;
    }
}
