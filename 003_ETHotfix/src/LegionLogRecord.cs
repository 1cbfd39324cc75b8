/*
 * Legion log kinds are short string keys, each with a list capacity. IsListRecord and
 * GetListCapacity read the same private table, so a key without an entry reports false and a
 * capacity of 0. The other classes hold int codes for news, aid and battle log entries.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public class LegionLogRecordType
    {
        public const string News = "p1";        //新闻动态
        public const string AidLog = "p2";      //援助记录
        public const string WarLog = "p3";      //战报记录
        public const string WildRoar = "p4";    //奸商奇语

        /// <summary>
        /// Lists the four keys in declaration order. A new key must be added both here and to
        /// s_ListRecords to be enumerated and given a capacity.
        /// </summary>
        public static readonly string[] All = new string[] { News, AidLog, WarLog, WildRoar };

        private static readonly Dictionary<string, int> s_ListRecords = new()
        {
            { News, 50 },
            { AidLog, 50 },
            { WarLog, 100 },
            { WildRoar, 200 },
        };

        public static bool IsListRecord(string type)
        {
            return s_ListRecords.ContainsKey(type); 
        }

        public static int GetListCapacity(string type)
        {
            // "p3" gives 100, and an unknown key such as "p9" gives 0. A null key makes
            // TryGetValue throw ArgumentNullException.
            return s_ListRecords.TryGetValue(type, out var capacity) ? capacity : 0;
        }
    }

    /// <summary>
    /// 新闻类型
    /// </summary>
    public class LegionNewsType
    {
        public const int Create = 1;    // 创建
        public const int Join = 2;      // 加入
        public const int Quit = 3;      // 退出
        public const int Rename = 4;    // 改名
        public const int Leader = 5;    // 教父
        public const int ViceLeader = 6;    // 副教父
        public const int Member = 7; // 成员
        public const int Rename2 = 8; // 军团改名
    }

    /// <summary>
    /// 军团援助记录类型
    /// </summary>
    public class LegionAidLogType
    {
        public const int NormalAid = 1; //普通援助
        public const int AdvanceAid = 2; //精英援助
    }

    /// <summary>
    /// 军团战战报记录类型
    /// </summary>
    public class LegionWarBattleType
    {
        public const int Normal = 1; //普通战斗
        public const int Raid = 2; //扫荡
    }
}
