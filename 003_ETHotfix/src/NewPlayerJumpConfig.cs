/*
 * Loads the new-player jump table: a category that reads NewPlayerJumpConfig and keeps itself in a
 * static Instance, and a row type with Name, Desc, Num, Icon, a JumpType string and two check
 * values. Getters load the row lazily on first access through Initialize. The row type also
 * declares a block of int constants.
 */
using ETModel;
using System;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class NewPlayerJumpConfigCategory : ACategory<NewPlayerJumpConfig>
    {
        public static NewPlayerJumpConfigCategory Instance;
        public override Type ConfigType => typeof(NewPlayerJumpConfig);
        public override string ConfigFile => "NewPlayerJumpConfig";
        /// <summary>
        /// Instance is set only after base.EndInit has finished.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class NewPlayerJumpConfig : IConfig
    {
        /// <summary>
        /// Fourteen public int constants numbered 1 to 14 without gaps; being const, they are fixed
        /// values that table data cannot change. JumpType is read as a string, so these ints do not
        /// compare to it without a conversion.
        /// </summary>
        public const int Handbook = 1;

        public const int OnlineReward = 2;

        public const int SevenLogion = 3;

        public const int Main = 4;

        public const int Level = 5;

        public const int ChapterAchieve = 6;

        public const int FreeDraw = 7;

        public const int Secret1 = 8;

        public const int SprintPower = 9;

        public const int SevenJoy = 10;

        public const int SprintGrow = 11;

        public const int Exercise = 12;

        public const int Secret2 = 13;

        public const int Secret3 = 14;

        protected string m_Name;

        protected string m_Desc;

        protected int m_Num;

        protected int m_Icon;

        protected string m_JumpType;

        protected int m_CheckValue1;

        protected int m_CheckValue2;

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

        public string Desc
        {
            get
            {
                Initialize();
                return m_Desc;
            }
            protected set
            {
                m_Desc = value;
            }
        }

        public int Num
        {
            get
            {
                Initialize();
                return m_Num;
            }
            protected set
            {
                m_Num = value;
            }
        }

        public int Icon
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

        public string JumpType
        {
            get
            {
                Initialize();
                return m_JumpType;
            }
            protected set
            {
                m_JumpType = value;
            }
        }

        public int CheckValue1
        {
            get
            {
                Initialize();
                return m_CheckValue1;
            }
            protected set
            {
                m_CheckValue1 = value;
            }
        }

        public int CheckValue2
        {
            get
            {
                Initialize();
                return m_CheckValue2;
            }
            protected set
            {
                m_CheckValue2 = value;
            }
        }

        /// <summary>
        /// Sets the inherited m_HasBonus to false; this row has no BonusId or BonusNum columns.
        /// </summary>
        public NewPlayerJumpConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Skips all reads and returns false once m_Initialized is true. Otherwise the three string
        /// columns come from QueryString and the four int columns from QueryInt. Each value is
        /// stored through its protected setter, so no getter re-enters this method mid-load, and
        /// the base result is returned.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Name = this.QueryString("Name");
            Desc = this.QueryString("Desc");
            Num = this.QueryInt("Num");
            Icon = this.QueryInt("Icon");
            JumpType = this.QueryString("JumpType");
            CheckValue1 = this.QueryInt("CheckValue1");
            CheckValue2 = this.QueryInt("CheckValue2");
            return base.Initialize();
        }
    }
}
