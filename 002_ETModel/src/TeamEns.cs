/*
 * Holds one team's per-role data under short DData keys: power, shape, name, favour, slot layout,
 * skill assignment, linked-team number and lock flag. No is parsed from the index. Beside the
 * stored fields it carries plain in-memory dictionaries and a set used as caches. Two accessors
 * are marked obsolete with the error flag set, so any use of them fails to compile.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 队伍
    /// </summary>
    public class TeamEns : IRoleEntity
    {
        #region 成员变量

        /// <summary>
        /// 编号
        /// </summary>
        public int No { get; protected set; }

        /// <summary>
        /// 战斗力
        /// </summary>
        public long Power { get => GetLong("p"); set => SetLong("p", value); }

        /// <summary>
        /// 队伍角色
        /// </summary>
        public int Shape { get => GetInt("s"); set => SetInt("s", value); }

        /// <summary>
        /// 队伍名
        /// </summary>
        public string Name { get => GetString("n"); set => SetString("n", value); }

        /// <summary>
        /// 队伍神佑
        /// </summary>
        public long Favour { get => GetLong("v"); set => SetLong("v", value); }

        /// <summary>
        /// 队伍槽位信息
        /// </summary>
        public DData Slots { get => GetData("l"); set => SetData("l", value); }

        /// <summary>
        /// 天赋技能分配
        /// 格式 英雄唯一ID|期望的index
        /// </summary>
        public DData SkillAppoint { get => GetData("sa"); set => SetData("sa", value); }

        /// <summary>
        /// 任意大于0的整数，代表一个分身队
        /// </summary>
        public int LinkTeam { get => GetInt("lk", 0); set => SetInt("lk", value); }

        /// <summary>
        /// 是否上锁，如果已上锁，则只有通过商城购买的方式才可以解锁
        /// </summary>
        public bool Lock { get => GetBoolean("k"); set => SetBoolean("k", value); }

        /// <summary>
        /// 上阵的副本类型
        /// </summary>
        [System.Obsolete("该字段已废弃，通过RoleTeamConfig配置表进行配置", true)]
        public int UpperHero { get => GetInt("p1"); set => SetInt("p1", value); }

        /// <summary>
        /// 副本队伍列表
        /// </summary>
        [System.Obsolete("该字段已废弃，通过RoleTeamConfig配置表进行配置", true)]
        public List<int> ShareHeroTeamNos { get => GetIntList("p2"); set => Set("p2", value); }

        /// <summary>
        /// 过滤的队伍
        /// </summary>
        public static readonly BitFlagValue ReinforcementsSet = new BitFlagValue("0a", 1);
        public const string FilteratePattern = "[sl]";

        /// <summary>
        /// These dictionaries are ordinary fields, not DData keys, so they start empty for each new
        /// TeamEns and are not saved with it.
        /// </summary>
        public Dictionary<long, int> IID2Slot = new Dictionary<long, int>();
        public Dictionary<int, long> ID2Unit = new Dictionary<int, long>();

        // 技能分配缓存
        public Dictionary<int, long> IID2Appoint = new Dictionary<int, long>();
        /// <summary>
        /// Not initialised here, so it stays null until something assigns it.
        /// </summary>
        public HashSet<int> LinkedList; // 分身队列表 代码生成的数据
        #endregion

        /// <summary>
        /// This constructor passes true for isDirty; the four-argument one lets the caller choose.
        /// </summary>
        public TeamEns(DContainer container, string index, DData db) : base(container, index, db, true)
        {
        }
        public TeamEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }

        protected override void OnCreated()
        {
            // The index must be a decimal integer or int.Parse throws.
            No = int.Parse(Index);
        }
    }
}
