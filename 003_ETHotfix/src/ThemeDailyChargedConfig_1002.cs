/*
 * Joins the ThemeDailyChargedConfig_1002 category, with its row type and the path
 * "Theme/ThemeDailyChargedConfig_1002", to the row class it describes. The category stores itself
 * in the static Instance at the end of EndInit. Rows read their eleven integer columns through
 * QueryInt only once some getter first calls Initialize.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ThemeDailyChargedConfig_1002Category : ThemeConfigCategory
	{
		/// <summary>
		/// This stays null before EndInit. When several objects run EndInit, the most recent one is
		/// kept.
		/// </summary>
		public static ThemeDailyChargedConfig_1002Category Instance;
		public override System.Type ConfigType
        {
            get { return typeof(ThemeDailyChargedConfig_1002); }
        }
        public override string ConfigFile
        {
        	get{return "Theme/ThemeDailyChargedConfig_1002";}
        }

		public override void EndInit()
		{
			// The base EndInit runs before the assignment, so Instance appears only after the base
			// has returned.
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeDailyChargedConfig_1002: ThemeConfig
	{
        protected int m_Loops;
        protected int m_No;
        protected int m_Cond;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;
        /// <summary>
        /// Any getter runs Initialize first, so one read loads the full row. The setters write
        /// directly, so Initialize can use them without recursing.
        /// </summary>
        public override int Loops { get {Initialize();return m_Loops;} protected set {m_Loops = value;} }
        public override int No { get {Initialize();return m_No;} protected set {m_No = value;} }
        public override int Cond { get {Initialize();return m_Cond;} protected set {m_Cond = value;} }
        public int BonusId1 { get {Initialize();return m_BonusId1;} protected set {m_BonusId1 = value;} }
        public int BonusNum1 { get {Initialize();return m_BonusNum1;} protected set {m_BonusNum1 = value;} }
        public int BonusId2 { get {Initialize();return m_BonusId2;} protected set {m_BonusId2 = value;} }
        public int BonusNum2 { get {Initialize();return m_BonusNum2;} protected set {m_BonusNum2 = value;} }
        public int BonusId3 { get {Initialize();return m_BonusId3;} protected set {m_BonusId3 = value;} }
        public int BonusNum3 { get {Initialize();return m_BonusNum3;} protected set {m_BonusNum3 = value;} }
        public int BonusId4 { get {Initialize();return m_BonusId4;} protected set {m_BonusId4 = value;} }
        public int BonusNum4 { get {Initialize();return m_BonusNum4;} protected set {m_BonusNum4 = value;} }

        public ThemeDailyChargedConfig_1002()
        {
        	// The constructor sets m_HasBonus, so it holds before any column is read.
        	m_HasBonus = true;
		}
		
		public override bool Initialize()
        {
            // Returns false early once initialized. The flag is not set in this method, so reading
            // a property here before base.Initialize would re-enter the method.
            if (m_Initialized) return false;

            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            BonusId4 = QueryInt("BonusId4");
            BonusNum4 = QueryInt("BonusNum4");
            
            return base.Initialize();
        }
	}
}
