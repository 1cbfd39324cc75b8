/*
 * Loads activity preview entries from "ActivityPreviewConfig" into a category that is exposed
 * through a static Instance once EndInit runs. Each row reads its columns lazily the first time
 * any property is read: unlock mode, name, banner, time text, icon, activity type, theme, sort and
 * a disable flag. These rows carry no bonus. The constants give names to small integer codes, and
 * GetThemeGroupConfig turns the Theme column into a theme group lookup.
 */
using ETModel;

namespace ETHotfix
{
    [Config(ConfigArchive.Config)]
    public class ActivityPreviewConfigCategory : ACategory<ActivityPreviewConfig>
    {
        /// <summary>
        /// Stays null until EndInit has run on this category.
        /// </summary>
        public static ActivityPreviewConfigCategory Instance;

        public override System.Type ConfigType => typeof(ActivityPreviewConfig);
        public override string ConfigFile => "ActivityPreviewConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// A preview row; each property getter calls Initialize, so the first read of any property
    /// loads all of the row's columns.
    /// </summary>
    public class ActivityPreviewConfig : IConfig
    {
        /// <summary>
        /// 当第一类型==1 即VIP变量达到X级时，开放
        /// </summary>
        public const int Limited21 = 1;
        /// <summary>
        /// 领取感恩好礼
        /// </summary>
        public const int Limited22 = 2;
        /// <summary>
        /// 当角色等级达到x级便开启第一次礼包
        /// </summary>
        public const int Limited23 = 3;
        /// <summary>
        /// 当角色闯关达到某一关卡时，开放
        /// </summary>
        public const int Limited5 = 4;
        /// <summary>
        /// 特惠礼包
        /// </summary>
        public const int Limited24 = 5;
        /// <summary>
        /// 当Boss击杀成功便开放
        /// </summary>
        public const int Limited26 = 6;
        /// <summary>
        /// 庆祝7天争分夺秒的坚持
        /// </summary>
        public const int Sevenhappy01 = 7;
        /// <summary>
        /// Sevenhappy02 through Sevenhappy06 continue the sequence after Sevenhappy01 with the
        /// codes 8 to 12.
        /// </summary>
        public const int Sevenhappy02 = 8;
        public const int Sevenhappy03 = 9;
        public const int Sevenhappy04 = 10;
        public const int Sevenhappy05 = 11;
        public const int Sevenhappy06 = 12;
        /// <summary>
        /// 战令豪礼
        /// </summary>
        public const int Limited001 = 13;
        /// <summary>
        /// 活动豪礼
        /// </summary>
        public const int Limited002 = 14;
        /// <summary>
        /// 贴身女仆
        /// </summary>
        public const int Limited003 = 15;
        /// <summary>
        /// 推手
        /// </summary>
        public const int Limited004 = 16;
        /// <summary>
        /// 幸运大放送
        /// </summary>
        public const int Limited012 = 17;
        /// <summary>
        /// Limited013 and Limited014 take codes 18 and 19, continuing after Limited012.
        /// </summary>
        public const int Limited013 = 18;
        /// <summary>
        /// The codes are not contiguous from here on: 21, 22 and 29 are unused in this list, and
        /// BossRise is 43.
        /// </summary>
        public const int Limited014 = 19;
        /// <summary>
        /// 情人节活动
        /// </summary>
        public const int Limited1060 = 20;
        /// <summary>
        /// 1周年大庆-登塔比拼
        /// </summary>
        public const int TowerCompetition = 23;
        /// <summary>
        /// 英雄诗篇
        /// </summary>
        public const int HeroPoetry = 24;
        /// <summary>
        /// 领主活动-BossRise
        /// </summary>
        public const int BossRise = 43;
        /// <summary>
        /// 情人节活动-bytes
        /// </summary>
        public const int Valentine = 25;
        /// <summary>
        /// 30周年国庆活动-NationalDay
        /// </summary>
        public const int NationalDay = 26;
        /// <summary>
        /// 30周年国庆活动-神罚降临
        /// </summary>
        public const int GodFall = 27;
        /// <summary>
        /// 化形界面
        /// </summary>
        public const int ThemeShape = 28;
        /// <summary>
        /// 主题界面
        /// </summary>
        public const int ThemeThrone = 30;
        /// <summary>
        /// 虚空冲节界面
        /// </summary>
        public const int VoidClash = 31;

        /// <summary>
        /// Backing fields filled once by Initialize, from the columns of the same names without the
        /// prefix.
        /// </summary>
        protected int m_Unlock;
        protected string m_Name;
        protected string m_BannerName;
        protected string m_Time;
        protected string m_Icon;
        protected int m_Activity;
        protected int m_Theme;
        protected int m_Sort;
        protected bool m_Disable;

        /// <summary>
        /// A Theme of 0 or less means the row has no theme, so null is returned without touching
        /// ThemesConfigCategory. Otherwise the theme group is looked up by the Theme value. Reading
        /// Theme also triggers the row's Initialize.
        /// </summary>
        public ThemeGroupConfig GetThemeGroupConfig()
        {
            if (Theme <= 0) return null;
            return ThemesConfigCategory.Instance.GetGroup(Theme);
        }

        /// <summary>
        /// 解锁方式
        /// </summary>
        public int Unlock
        {
            get
            {
                Initialize();
                return m_Unlock;
            }
            protected set
            {
                m_Unlock = value;
            }
        }

        public string Name
        {
            get
            {
                Initialize();
                return m_Name;
            }
            protected set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// 运营图标
        /// </summary>
        public string BannerName
        {
            get
            {
                Initialize();
                return m_BannerName;
            }
            protected set
            {
                m_BannerName = value;
            }
        }

        /// <summary>
        /// 时间显示
        /// </summary>
        public string Time
        {
            get
            {
                Initialize();
                return m_Time;
            }
            protected set
            {
                m_Time = value;
            }
        }

        /// <summary>
        /// 图标
        /// </summary>
        public string Icon
        {
            get
            {
                Initialize();
                return m_Icon;
            }
            protected set
            {
                m_Icon = value;
            }
        }

        /// <summary>
        /// 活动类型
        /// </summary>
        public int Activity
        {
            get
            {
                Initialize();
                return m_Activity;
            }
            protected set
            {
                m_Activity = value;
            }
        }

        /// <summary>
        /// Theme group id passed to ThemesConfigCategory.GetGroup; values of 0 or less mean no
        /// theme.
        /// </summary>
        public int Theme
        {
            get
            {
                Initialize();
                return m_Theme;
            }
            protected set
            {
                m_Theme = value;
            }
        }

        public int Sort
        {
            get
            {
                Initialize();
                return m_Sort;
            }
            protected set
            {
                m_Sort = value;
            }
        }

        public bool Disable
        {
            get
            {
                Initialize();
                return m_Disable;
            }
            protected set
            {
                m_Disable = value;
            }
        }

        /// <summary>
        /// Marks the row as having no bonus columns.
        /// </summary>
        public ActivityPreviewConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false on repeat calls. The first call reads all nine columns, Disable as a
        /// boolean, before handing over to base.Initialize.
        /// </summary>
        public override System.Boolean Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Unlock = QueryInt("Unlock");
            Name = QueryString("Name");
            BannerName = QueryString("BannerName");
            Time = QueryString("Time");
            Icon = QueryString("Icon");
            Activity = QueryInt("Activity");
            Theme = QueryInt("Theme");
            Sort = QueryInt("Sort");
            Disable = QueryBoolean("Disable");
            return base.Initialize();
        }
    }
}
