/*
 * Lists the daily sale heroes and unlocks them by the role's battle progress. The category packs
 * each row's Chapter and Level into one sorted key list, which is used to find the next unlock. It
 * also filters rows by comparing their Chapter and Level with the role's BattleChapter and
 * BattleLevel.
 */
using System;
using System.Numerics;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using ETModel;

/// <summary>
/// <para>每日主角</para>
/// <para>1.按章节和关卡解锁</para>
/// </summary>
namespace ETHotfix
{
    /// <summary>
    /// 每日主角道具表
    /// </summary>
    [Config(-1073741568)]
    public class DailySaleHeroConfigCategory : ACategory<DailySaleHeroConfig>
    {
        private List<int> m_Unlocks;
        #region 单例和初始化
        public static DailySaleHeroConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Keys are Chapter * 1000 + Level, so chapter 3 level 12 gives 3012, and the ordering
            // holds only while Level stays below 1000. The HashSet drops duplicate pairs, and rows
            // with Chapter 0 or less are left out.
            m_Unlocks = new List<int>();
            var set = new HashSet<int>();
            foreach (var config in dict.Values)
            {
                if (config.Chapter <= 0) //特殊处理0章信息
                {
                    continue;
                }
                set.Add(config.Chapter * 1000 + config.Level);
            }
            m_Unlocks.AddRange(set);
            m_Unlocks.Sort();
        }
        #endregion
        #region 主角信息
        /// <summary>
        /// 获取角色已解锁的主角
        /// </summary>
        public void GetUnlockHeros(List<int> result, Role role)
        {
            int p = role.Profile.BattleChapter;
            int l = role.Profile.BattleLevel;
            // result is cleared first, so the caller's list is reused and its old contents are
            // lost.
            result.Clear();
            foreach (var item in dict.Values)
            {
                if (item.IsUnlock(p, l))
                {
                    result.Add(item.Id);
                }
            }
        }
        /// <summary>
        /// 获取下一个解锁的章节和关卡
        /// </summary>
        public (int, int) GetNextUnlock(Role role)
        {
            // The role's progress is packed the same way as the keys. Any result of 0 or less is
            // reported as (0, 0); otherwise it is split back, so 3012 becomes (3, 12).
            int cl = SortHelper.Ceiling(m_Unlocks, role.Profile.BattleChapter * 1000 + role.Profile.BattleLevel);
            if (cl <= 0)
            {
                return (0, 0);
            }
            return (cl / 1000, cl % 1000);
        }
        #endregion
        #region IConfigCategory
        public override Type ConfigType
        {
            get { return typeof(DailySaleHeroConfig); }
        }

        public override string ConfigFile
        {
            get { return "Activity/DailySaleHeroConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
        #endregion
    }

    /// <summary>
    /// 每日主角道具表
    /// </summary>
    public class DailySaleHeroConfig : IConfig
    {
        /// <summary>
        /// 默认主角
        /// </summary>
        public const int Default = 1300901;

        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool IsUnlock(int chapter, int level)
        {
            // A row is unlocked only when it comes strictly before the given progress. With
            // progress chapter 2 level 5, a row at (2, 4) or (1, 9) is unlocked, but (2, 5) is
            // not.
            return Chapter < chapter || (Chapter == chapter && Level < level);
        }


        public int Chapter
        {
            get
            {
                Initialize();
                return m_Chapter;
            }
            protected set { m_Chapter = value; }
        }
        public int Level
        {
            get
            {
                Initialize();
                return m_Level;
            }
            protected set { m_Level = value; }
        }
        protected int m_Chapter, m_Level;

        public DailySaleHeroConfig() { m_HasBonus = false; }

        #region IConfig
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Chapter = QueryInt("Chapter");
            Level = QueryInt("Level");
            return base.Initialize();
        }
        #endregion
    }
}
