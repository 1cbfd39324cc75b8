/*
 * Loads the daily boss tables and derives the boss rotation and timing from game time.
 * DailyBossConfigCategory reads DailyBossConfig rows keyed by step. ADailyBossConfigCategory
 * splits ADailyBossConfig rows into groups and numbers each group's rows as steps from 1. Static
 * helpers on DailyBossConfig pick a boss index from the half of the week and the parity of the
 * week, map that index to an id in CommonConfig.DailyBossList, and convert between start and
 * settlement times. Row fields are read lazily: each property getter calls Initialize, which fills
 * the backing fields from the row once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// n天的Boss配置文件//攻击加成和攻速加成是“整个战斗”的，而不是“给Boss加的”
    /// </summary>
    [Config(-1073741568)]
    public class DailyBossConfigCategory : ACategory<DailyBossConfig>
    {
        #region 单例和初始化

        /// <summary>
        /// Published by EndInit; it stays null until this category has finished loading.
        /// </summary>
        public static DailyBossConfigCategory Instance;

        public int MaxStep { get { return MaxId; } }
        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        #endregion

        /// <summary>
        /// 获取Boss阶段数
        /// </summary>
        /// <returns></returns>
        public int GetMaxStep()
        {
            return MaxId;
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        public DailyBossConfig GetConfig(int step)
        {
            return Get(step);
        }

        protected HashSet<int> m_Bonus = new HashSet<int>();
        /// <summary>
        /// 获取奖励列表
        /// </summary>
        public IEnumerable<int> GetRewards()
        {
            return m_Bonus;
        }

        #region IConfigCategory
        public override Type ConfigType
        {
            get { return typeof(DailyBossConfig); }
        }

        public override string ConfigFile
        {
            get { return "DailyBossConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            // Assigned after base.EndInit, so code that reads Instance sees a fully loaded
            // category.
            Instance = this;
        }
        #endregion
    }

    public class ADailyBossConfigCategory : ACategory<ADailyBossConfig>
    {
        /// <summary>
        /// Maps each Group value to its rows; it is rebuilt from dict on every OnInitialized.
        /// </summary>
        protected Dictionary<int, ConfigGroup> m_Groups;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Groups = new Dictionary<int, ConfigGroup>();
            // Rows land in their group in dict enumeration order, and that order alone fixes their
            // step numbers.
            foreach (ADailyBossConfig config in dict.Values)
            {
                if (!m_Groups.TryGetValue(config.Group, out ConfigGroup group))
                {
                    group = new ConfigGroup();
                    m_Groups.Add(config.Group, group);
                }
                group.Add(config);
            }
        }
        /// <summary>
        /// 获取配置
        /// </summary>
        public ADailyBossConfig GetConfig(int group, int step)
        {
            // An unknown group gives null here, 0 from GetMaxStep and null from GetRewards, so
            // callers must check the result.
            if (m_Groups.TryGetValue(group, out ConfigGroup value))
            {
                return value.Get(step);
            }
            return null;
        }
        /// <summary>
        /// Shorthand for group 0, which is also the default for GetMaxStep and GetRewards.
        /// </summary>
        public ADailyBossConfig GetConfig(int step)
        {
            return GetConfig(0, step);
        }
        /// <summary>
        /// 获取Boss阶段数
        /// </summary>
        /// <returns></returns>
        public int GetMaxStep(int group = 0)
        {
            if (m_Groups.TryGetValue(group, out ConfigGroup value))
            {
                return value.MaxStep;
            }
            return 0;
        }
        public IEnumerable<int> GetRewards(int group = 0)
        {
            if (m_Groups.TryGetValue(group, out ConfigGroup value))
            {
                return value.GetRewards();
            }
            return null;
        }

        /// <summary>
        /// Holds one group's rows keyed by step; MaxStep is both the row count and the last step
        /// number.
        /// </summary>
        protected class ConfigGroup
        {
            protected Dictionary<int, ADailyBossConfig> m_Datas = new Dictionary<int, ADailyBossConfig>();
            public int MaxStep;

            public void Add(ADailyBossConfig config)
            {
                // Pre-increment makes steps start at 1: the first row added gets step 1, the third
                // gets step 3, and MaxStep ends equal to the count.
                m_Datas.Add(++MaxStep, config);
            }

            public ADailyBossConfig Get(int step)
            {
                return m_Datas.GetValue(step);
            }

            protected HashSet<int> m_Bonus = new HashSet<int>();

            public IEnumerable<int> GetRewards()
            {
                return m_Bonus;
            }
        }
    }
    /// <summary>
    /// n天的Boss配置文件//攻击加成和攻速加成是“整个战斗”的，而不是“给Boss加的”
    /// </summary>
    public class ADailyBossConfig : IConfig
    {
        /// <summary>
        /// Left as a plain virtual property; DailyBossConfig overrides only Hp, Reward, AtkUp and
        /// AtkSpeedUp with lazily loaded values.
        /// </summary>
        public virtual int Group { get; protected set; }
        /// <summary>
        /// Boss的血量
        /// </summary>
        public virtual int Hp { get; protected set; }
        public virtual int[] Reward { get; protected set; }
        /// <summary>
        /// 攻击加成
        /// </summary>
        public virtual Fix64 AtkUp { get; protected set; }
        /// <summary>
        /// 攻速加成
        /// </summary>
        public virtual Fix64 AtkSpeedUp { get; protected set; }
    }

    public class DailyBossConfig : ADailyBossConfig
    {
        /// <summary>
        /// 跨越天数
        /// </summary>
        public const int DaysOfDuration = 3;
        /// <summary>
        /// 持续时间
        /// </summary>
        public const int Duration = 259200;
        /// <summary>
        /// 战斗时限
        /// </summary>
        public const int BattleLimitTime = 30 * 60;
        #region 初始化

        /// <summary>
        /// Boss索引
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <returns></returns>
        public static int GetBossIndex(long startTime = -1)
        {
            // A negative startTime, including the default -1, means the current game time is used.
            if (startTime < 0)
            {
                startTime = DateMgr.Game.Now;
            }
            int size = CommonConfig.DailyBossList.Length;
            int day = DateMgr.Game.GetDayOfWeek(startTime) <= 4 ? 0 : 1;//前半周用0，后半周用1
            int week = DateMgr.Game.GetLocalWeek(startTime);
            int w = DateMgr.Game.GetLocalWeek(1745164800);//2025/4/21 0:00 星期一
            // Week parity relative to the fixed reference week gives 0 or 2, and the half-week
            // adds 0 or 1, so the value is 0 to 3 before it wraps by the list size. Math.Abs keeps
            // weeks before the reference week from giving a negative remainder. Example: three
            // weeks after the reference week, on a day above 4, gives (3 % 2 * 2 + 1) % size,
            // which is 3 with four ids and 1 with two.
            return (Math.Abs(week - w) % 2 * 2 + day) % size;
        }

        /// <summary>
        /// 转换成开始时间
        /// </summary>
        public static long ToStartTime(long balanceTime)
        {
            return balanceTime - Duration;
        }

        /// <summary>
        /// 转换成结算时间
        /// </summary>
        public static long ToBalanceTime(long startTime)
        {
            return startTime + Duration;
        }

        /// <summary>
        /// 获取当前Boss的id
        /// </summary>
        public static int GetDailyBossId(long startTime = -1)
        {
            // GetBossIndex returns int, so this call binds to the index overload below; passing an
            // int literal to GetDailyBossId likewise selects the index overload, not the time one.
            return GetDailyBossId(GetBossIndex(startTime));
        }
        public static int GetDailyBossId(int index)
        {
            int[] its = CommonConfig.DailyBossList;
            // An index past the end is logged and replaced by 0, so the first listed boss is
            // returned instead of throwing.
            if (its.Length <= index)
            {
                Log.Error($"每日Boss使用了错误的下标: {index}");
                index = 0;
            }
            return its[index];
        }

        /// <summary>
        /// 获取Boss开始时间
        /// </summary>
        public static long GetBossStartTime(long time = -1)
        {
            if (time < 0)
            {
                time = DateMgr.Game.Now;
            }
            int day = DateMgr.Game.GetDayOfWeek(time);
            int weekNow = DateMgr.Game.GetWeekStartTime(time);
            // Uses the same day <= 4 split as GetBossIndex: the first half starts one day after
            // the week start, the second half four days after.
            if (day <= 4)
            {
                return weekNow + 1 * 86400;
            }
            return weekNow + 4 * 86400;
        }

        /// <summary>
        /// 计算需要补充的阶段数（舍弃不足一个阶段的部分）
        /// </summary>
        public static int GetFillStep(long startTime)
        {
            int now = DateMgr.Game.Now;
            // A startTime of 0, or one not yet reached, needs no filling.
            if (startTime == 0 || now <= startTime)
            {
                return 0;
            }
            long seconds = now - startTime;
            long days = seconds / 86400;

            long time = seconds % 86400;
            // hour counts hours since startTime within the current partial day, not the hour shown
            // on the clock.
            int hour = (int)time / 3600;

            // Each whole elapsed day contributes one step per scheduler hour. The loop then adds
            // one for each scheduler hour already passed today and stops at the first one not
            // reached, which relies on the list being ascending. Example: hours {0, 8, 16} and 1
            // day 10 hours elapsed give 3 + 2 = 5, and then the cap at ThemeBossFills.Length
            // applies.
            long step = days * CommonConfig.DailyBossSchedulerHours.Length;
            foreach (int item in CommonConfig.DailyBossSchedulerHours)
            {
                if (hour < item)
                {
                    break;
                }
                step++;
            }
            return (int)Math.Min(step, CommonConfig.ThemeBossFills.Length);
        }

        /// <summary>
        /// Boss的血量
        /// </summary>
        public override int Hp
        {
            get
            {
                // Every getter runs Initialize first, so the field is read from the row on first
                // access.
                Initialize();
                return m_Hp;
            }
            protected set { m_Hp = value; }
        }
        public override int[] Reward
        {
            get
            {
                Initialize();
                return m_Reward;
            }
            protected set { m_Reward = value; }
        }
        protected int m_Hp;
        protected int[] m_Reward;
        /// <summary>
        /// 攻击加成
        /// </summary>
        public override Fix64 AtkUp
        {
            get
            {
                Initialize();
                return m_AtkUp;
            }
            protected set { m_AtkUp = value; }
        }
        /// <summary>
        /// 攻速加成
        /// </summary>
        public override Fix64 AtkSpeedUp
        {
            get
            {
                Initialize();
                return m_AtkSpeedUp;
            }
            protected set { m_AtkSpeedUp = value; }
        }
        protected Fix64 m_AtkUp, m_AtkSpeedUp;

        #endregion

        public DailyBossConfig() { m_HasBonus = false; }

        #region IConfig

        public override bool Initialize()
        {
            // Once m_Initialized is set, repeat calls return false without reading the row again.
            if (m_Initialized)
            {
                return false;
            }
            // These assignments go through the protected setters into the backing fields, so they
            // do not trigger the getters' Initialize call.
            Hp = QueryInt("Hp");
            Reward = QueryIntArrayS("Reward");
            AtkUp = QueryFix64("AtkUp");
            AtkSpeedUp = QueryFix64("AtkSpeedUp");
            return base.Initialize();
        }

        #endregion
    }
}
