/*
 * Computes the share value of an activity for a given server day. The category groups rows by
 * their Group column, keeps each group's Day values in the order the rows are enumerated, and
 * picks a row for a day with SortHelper.FloorIndex over those values. Lookups return null for an
 * unknown group or a negative index. The chosen row raises its Begin value by Grow for every Step
 * hours counted by GetHourOfDay. The Activity overload uses the activity's ID as the group and the
 * owning role's server day.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(ConfigArchive.Activity)]
    public class ActivityShareGrowConfigCategory : ACategory<ActivityShareGrowConfig>
    {
        private class Group
        {
            /// <summary>
            /// Parallel lists, kept in step by Add: m_Keys[i] is the Day of m_Values[i].
            /// </summary>
            private readonly List<int> m_Keys = new List<int>();
            private readonly List<ActivityShareGrowConfig> m_Values = new List<ActivityShareGrowConfig>();

            public void Add(ActivityShareGrowConfig config)
            {
                m_Values.Add(config);
                m_Keys.Add(config.Day);
            }

            public ActivityShareGrowConfig GetConfig(int day)
            {
                // A negative index means no row fits the day, and null is returned.
                var index = SortHelper.FloorIndex(m_Keys, day);
                if (index < 0)
                {
                    return null;
                }
                return m_Values[index];
            }
        }

        /// <summary>
        /// Maps a Group value to its rows; built once in OnInitialized.
        /// </summary>
        private Dictionary<int, Group> m_Groups;
        public static ActivityShareGrowConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, Group>();
            foreach (var config in dict.Values)
            {
                if (!m_Groups.TryGetValue(config.Group, out var group))
                {
                    group = new Group();
                    m_Groups.Add(config.Group, group);
                }
                group.Add(config);
            }
        }

        public ActivityShareGrowConfig GetConfig(int id, int day)
        {
            if (!m_Groups.TryGetValue(id, out var group))
            {
                return null;
            }
            return group.GetConfig(day);
        }

        /// <summary>
        /// Returns 0 when no row matches the id and day; otherwise returns the row's value at now.
        /// </summary>
        public int GetGrowValue(int id, int day, long now = -1)
        {
            var config = GetConfig(id, day);
            if (config == null)
            {
                return 0;
            }
            return config.GetGrowValue(now);
        }

        public int GetGrowValue(Activity activity)
        {
            // The activity's ID serves as the group id, and the day comes from the owning role's
            // Daily.ServerDay.
            return GetGrowValue(activity.ID, ((IRoleEntity)activity).Domain.Daily.ServerDay);
        }

        public override System.Type ConfigType => typeof(ActivityShareGrowConfig);
        public override string ConfigFile => "Activity/ActivityShareGrowConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class ActivityShareGrowConfig : IConfig
    {
        protected int m_Group;

        /// <summary>
        /// 天数
        /// </summary>
        protected int m_Day;

        /// <summary>
        /// 分享值
        /// </summary>
        protected int m_Begin;

        /// <summary>
        /// 增长时间
        /// </summary>
        protected int m_Step;

        /// <summary>
        /// 增长幅度
        /// </summary>
        protected int m_Grow;

        /// <summary>
        /// Returns Begin unchanged when Step is 0 or less or Grow is 0. Otherwise a now of 0 or
        /// less means the current game time, and the result is Begin + (GetHourOfDay(now) / Step) *
        /// Grow using integer division. For example, with Begin 100, Step 3, Grow 20 and an hour
        /// count of 10: 10 / 3 = 3, giving 160.
        /// </summary>
        public int GetGrowValue(long now = -1)
        {
            if (Step <= 0 || Grow == 0)
            {
                return Begin;
            }

            if (now <= 0)
            {
                now = DateMgr.Game.Now;
            }

            var count = DateMgr.Game.GetHourOfDay(now);
            return Begin + count / Step * Grow;
        }

        public int Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }

        public int Day
        {
            get
            {
                Initialize();
                return m_Day;
            }
            protected set
            {
                m_Day = value;
            }
        }

        public int Begin
        {
            get
            {
                Initialize();
                return m_Begin;
            }
            protected set
            {
                m_Begin = value;
            }
        }

        public int Step
        {
            get
            {
                Initialize();
                return m_Step;
            }
            protected set
            {
                m_Step = value;
            }
        }

        public int Grow
        {
            get
            {
                Initialize();
                return m_Grow;
            }
            protected set
            {
                m_Grow = value;
            }
        }

        /// <summary>
        /// Marks the row as having no bonus columns.
        /// </summary>
        public ActivityShareGrowConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false on repeat calls. The first call reads Group, Day, Begin, Step and Grow
        /// before the base step.
        /// </summary>
        public override System.Boolean Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Group = QueryInt("Group");
            Day = QueryInt("Day");
            Begin = QueryInt("Begin");
            Step = QueryInt("Step");
            Grow = QueryInt("Grow");
            return base.Initialize();
        }
    }
}
