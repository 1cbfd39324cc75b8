/*
 * Provides one chapter display entry whose values are fetched by name on first access. Each getter
 * first calls Initialize. While m_Initialized is false, Initialize reads every name, saves it
 * through a protected setter and hands the final result to the base Initialize. After that,
 * getters serve the saved values.
 */
namespace ETHotfix
{
    public class ThemeDisplayChapterConfig_1090: ThemeDisplayBaseChapterConfig
    {
        
		
		#region 对象成员
		/// <summary>
		/// Each field is empty until loading: 0 for ints, null for m_Name and false for m_Repeat.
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
		
        #endregion
		
		#region 只读属性
		public override int Chapter
		{
		    get
		    {
		        // This call comes before the return, so a property read on a fresh object loads
		        // every field, not just Chapter.
		        Initialize();
                return m_Chapter;
		    }
		    protected set
		    {
		        m_Chapter = value;
		    }
		}
		public override int Level
		{
		    get
		    {
		        Initialize();
                return m_Level;
		    }
		    protected set
		    {
		        m_Level = value;
		    }
		}
		public override int No
		{
		    get
		    {
		        Initialize();
                return m_No;
		    }
		    protected set
		    {
		        m_No = value;
		    }
		}
		public override string Name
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
		public override int Map
		{
		    get
		    {
		        Initialize();
                return m_Map;
		    }
		    protected set
		    {
		        m_Map = value;
		    }
		}
		public override int Self
		{
		    get
		    {
		        Initialize();
                return m_Self;
		    }
		    protected set
		    {
		        m_Self = value;
		    }
		}
		public override int Enemy
		{
		    get
		    {
		        Initialize();
                return m_Enemy;
		    }
		    protected set
		    {
		        m_Enemy = value;
		    }
		}
		public override bool Repeat
		{
		    get
		    {
		        Initialize();
                return m_Repeat;
		    }
		    protected set
		    {
		        m_Repeat = value;
		    }
		}
		public override int Delay
		{
		    get
		    {
		        Initialize();
                return m_Delay;
		    }
		    protected set
		    {
		        m_Delay = value;
		    }
		}
		/// <summary>
		/// These three id and count pairs are new members here. Each value is queried separately,
		/// so the pairs are not validated against each other.
		/// </summary>
		public int BonusId1
		{
		    get
		    {
		        Initialize();
                return m_BonusId1;
		    }
		    protected set
		    {
		        m_BonusId1 = value;
		    }
		}
		public int BonusNum1
		{
		    get
		    {
		        Initialize();
                return m_BonusNum1;
		    }
		    protected set
		    {
		        m_BonusNum1 = value;
		    }
		}
		public int BonusId2
		{
		    get
		    {
		        Initialize();
                return m_BonusId2;
		    }
		    protected set
		    {
		        m_BonusId2 = value;
		    }
		}
		public int BonusNum2
		{
		    get
		    {
		        Initialize();
                return m_BonusNum2;
		    }
		    protected set
		    {
		        m_BonusNum2 = value;
		    }
		}
		public int BonusId3
		{
		    get
		    {
		        Initialize();
                return m_BonusId3;
		    }
		    protected set
		    {
		        m_BonusId3 = value;
		    }
		}
		public int BonusNum3
		{
		    get
		    {
		        Initialize();
                return m_BonusNum3;
		    }
		    protected set
		    {
		        m_BonusNum3 = value;
		    }
		}
		
		#endregion

        

        public ThemeDisplayChapterConfig_1090() : base()
        {
			// This runs after the base constructor and sets m_HasBonus to true for this type.
			m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // A set flag makes the method return false without touching any field.
            if (m_Initialized)
                return false;
            
			// These assignments use setters, which do not call Initialize. A getter would loop
			// back into this method.
			Chapter = QueryInt("Chapter");
			Level = QueryInt("Level");
			No = QueryInt("No");
			Name = QueryString("Name");
			Map = QueryInt("Map");
			Self = QueryInt("Self");
			Enemy = QueryInt("Enemy");
			Repeat = QueryBoolean("Repeat");
			Delay = QueryInt("Delay");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			
			// On a first load, the return value comes from the base Initialize.
			return base.Initialize();
        }

    }
}
