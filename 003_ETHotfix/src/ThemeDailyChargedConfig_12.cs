/*
 * Pairs the ThemeDailyChargedConfig_12 category, which names its row type and the path
 * "Theme/ThemeDailyChargedConfig_12", with the row class. Once EndInit has run, the category is
 * reachable through the static Instance. Rows defer reading their eleven integer columns until a
 * getter first calls Initialize, which fills every field from QueryInt.
 */
namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class ThemeDailyChargedConfig_12Category : ThemeConfigCategory
	{
		/// <summary>
		/// This is null before EndInit runs. A later EndInit call on any category object replaces
		/// the stored reference.
		/// </summary>
		public static ThemeDailyChargedConfig_12Category Instance;
		public override System.Type ConfigType
        {
            get { return typeof(ThemeDailyChargedConfig_12); }
        }
        public override string ConfigFile
        {
        	get{return "Theme/ThemeDailyChargedConfig_12";}
        }

		public override void EndInit()
		{
			// base.EndInit is called first, so Instance is assigned only after it has returned.
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeDailyChargedConfig_12: ThemeConfig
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
        /// Every getter calls Initialize, so reading one property loads the whole row. The setters
        /// write only the field, which keeps the assignments in Initialize from recursing.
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

        public ThemeDailyChargedConfig_12()
        {
        	// The constructor sets m_HasBonus, independent of the lazy load.
        	m_HasBonus = true;
		}
		
		public override bool Initialize()
        {
            // Returns false immediately when m_Initialized is true. The flag is not set here, so a
            // getter read added before base.Initialize would call this method again.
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
