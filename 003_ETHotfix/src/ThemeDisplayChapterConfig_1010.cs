/*
 * Defines the category and row class for the ThemeDisplayChapterConfig_1010 table on the chapter
 * base types. The category supplies the row Type and path and stores itself in the static Instance
 * after EndInit. Rows defer loading: any getter calls Initialize, which returns early once
 * m_Initialized is set. Otherwise it reads fifteen columns with QueryInt, QueryString for Name and
 * QueryBoolean for Repeat, then calls base.Initialize. Chapter, Level, No, Name, Map, Self, Enemy,
 * Repeat and Delay override base members, while the three bonus pairs exist only here.
 */
using ETModel;
using System;
namespace ETHotfix
{
    /// <summary>
    /// Cast enum value; keep it consistent with ConfigType and ConfigFile when the class is copied
    /// for another table.
    /// </summary>
    [ConfigAttribute((int) ETHotfix.ConfigType.ThemeDisplayChapterConfig_1010)]
	public class ThemeDisplayChapterConfig_1010Category : ThemeDisplayBaseChapterConfigCategory
	{
		/// <summary>
		/// Null until an instance finishes EndInit; replaced by each later one that finishes.
		/// </summary>
		public static ThemeDisplayChapterConfig_1010Category Instance;
		
		/// <summary>
		/// The compiler checks this Type, so a renamed row class breaks the build here.
		/// </summary>
		public override System.Type ConfigType
		{
			get
			{
				return typeof (ThemeDisplayChapterConfig_1010);
			}
		}

		/// <summary>
		/// Plain string path; a mismatch is not caught at compile time.
		/// </summary>
		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeDisplayChapterConfig_1010";
			}
		}

		/// <summary>
		/// Because Instance follows base.EndInit, a throw in the base keeps the old Instance.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class ThemeDisplayChapterConfig_1010 : ThemeDisplayBaseChapterConfig
    {
		/// <summary>
		/// Defaults before loading are zero for ints, null for m_Name and false for m_Repeat.
		/// </summary>
		protected int m_Chapter;
        protected int m_Level;
        protected int m_No;
        protected string m_Name;
        protected int m_Map;
        protected int m_Self;
        protected int m_Enemy;
        protected bool m_Repeat;
        protected int m_Delay;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        

        public override int Chapter
        {
            get
            {
                Initialize();
                return this.m_Chapter;
            }
            protected set
            {
                this.m_Chapter = value;
            }
        }
        public override int Level
        {
            get
            {
                Initialize();
                return this.m_Level;
            }
            protected set
            {
                this.m_Level = value;
            }
        }
        public override int No
        {
            get
            {
                Initialize();
                return this.m_No;
            }
            protected set
            {
                this.m_No = value;
            }
        }
        public override string Name
        {
            get
            {
                Initialize();
                return this.m_Name;
            }
            protected set
            {
                this.m_Name = value;
            }
        }
        public override int Map
        {
            get
            {
                Initialize();
                return this.m_Map;
            }
            protected set
            {
                this.m_Map = value;
            }
        }
        public override int Self
        {
            get
            {
                Initialize();
                return this.m_Self;
            }
            protected set
            {
                this.m_Self = value;
            }
        }
        public override int Enemy
        {
            get
            {
                Initialize();
                return this.m_Enemy;
            }
            protected set
            {
                this.m_Enemy = value;
            }
        }
        /// <summary>
        /// Loaded through QueryBoolean, unlike every other non-string property.
        /// </summary>
        public override bool Repeat
        {
            get
            {
                Initialize();
                return this.m_Repeat;
            }
            protected set
            {
                this.m_Repeat = value;
            }
        }
        public override int Delay
        {
            get
            {
                Initialize();
                return this.m_Delay;
            }
            protected set
            {
                this.m_Delay = value;
            }
        }
        /// <summary>
        /// Three bonus id/count pairs, matched by their shared suffix; not overrides, so only
        /// visible on this type.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return this.m_BonusId1;
            }
            protected set
            {
                this.m_BonusId1 = value;
            }
        }
        public int BonusNum1
        {
            get
            {
                Initialize();
                return this.m_BonusNum1;
            }
            protected set
            {
                this.m_BonusNum1 = value;
            }
        }
        public int BonusId2
        {
            get
            {
                Initialize();
                return this.m_BonusId2;
            }
            protected set
            {
                this.m_BonusId2 = value;
            }
        }
        public int BonusNum2
        {
            get
            {
                Initialize();
                return this.m_BonusNum2;
            }
            protected set
            {
                this.m_BonusNum2 = value;
            }
        }
        public int BonusId3
        {
            get
            {
                Initialize();
                return this.m_BonusId3;
            }
            protected set
            {
                this.m_BonusId3 = value;
            }
        }
        public int BonusNum3
        {
            get
            {
                Initialize();
                return this.m_BonusNum3;
            }
            protected set
            {
                this.m_BonusNum3 = value;
            }
        }
        
        
        /// <summary>
        /// Sets the inherited m_HasBonus flag before any query has run.
        /// </summary>
        public ThemeDisplayChapterConfig_1010()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false with no queries once initialized. Otherwise it reads all fifteen columns
		/// and returns base.Initialize's result; the getters discard that value. One getter read on
		/// a fresh row loads the full row.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// Setters store the values; calling a getter here while the flag is unset would
			// re-enter Initialize.
			this.Chapter = QueryInt("Chapter");
			this.Level = QueryInt("Level");
			this.No = QueryInt("No");
			this.Name = QueryString("Name");
			this.Map = QueryInt("Map");
			this.Self = QueryInt("Self");
			this.Enemy = QueryInt("Enemy");
			this.Repeat = QueryBoolean("Repeat");
			this.Delay = QueryInt("Delay");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			
            return base.Initialize();
        }
    }
}
