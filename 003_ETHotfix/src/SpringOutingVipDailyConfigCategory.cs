/*
 * Loads the Theme/SpringOutingVipDailyConfig table and defines its row type. The category stores
 * itself in a static Instance after base EndInit. Each row fills its Loops, No, Icon and five
 * bonus pairs on the first property read, by calling Initialize from the getter. Once
 * m_Initialized is true, further calls return false at once.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringOutingVipDailyConfigCategory : ThemeConfigCategory
    {
        /// <summary>
        /// Null until EndInit completes, then replaced by whichever instance ran EndInit last.
        /// </summary>
        public static SpringOutingVipDailyConfigCategory Instance;

        public override Type ConfigType => typeof(SpringOutingVipDailyConfig);
        public override string ConfigFile => "Theme/SpringOutingVipDailyConfig";

        public override void EndInit()
        {
			base.EndInit();
			// Assigned only after base.EndInit returns, so a throwing base leaves the old value in
			// place.
			Instance = this;
        }
    }

    public class SpringOutingVipDailyConfig : ThemeConfig
    {
		protected int m_Loops;
		protected int m_No;
		protected string m_Icon;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_BonusId4;
		protected int m_BonusNum4;
		protected int m_BonusId5;
		protected int m_BonusNum5;
		
		/// <summary>
		/// Reading any property runs Initialize first, so the first access loads all thirteen
		/// fields. The protected setters skip Initialize, which keeps the loads below from
		/// recursing.
		/// </summary>
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; }}
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; }}
		public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; }}
		/// <summary>
		/// These bonus slots are declared here rather than overridden, so they are only visible
		/// through this type.
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; }}
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; }}
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; }}
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; }}
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; }}
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; }}
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; }}
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; }}
		public int BonusId5 { get { Initialize(); return m_BonusId5; } protected set { m_BonusId5 = value; }}
		public int BonusNum5 { get { Initialize(); return m_BonusNum5; } protected set { m_BonusNum5 = value; }}

		public SpringOutingVipDailyConfig()
		{
			// Flag set before any lazy load can run.
			m_HasBonus = true;
		}

        public override bool Initialize()
        {
			// Repeat calls stop here and return false, and the getters then return the stored
			// values.
			if(m_Initialized)
			{
				return false;
			}
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Icon = QueryString("Icon");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");
            // On the first load, the base result is returned.
            return base.Initialize();
        }
    }
}
