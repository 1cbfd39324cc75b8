/*
 * Loads the Theme/SpringPassConfig table and defines its row type. The category exposes itself
 * through a static Instance after base EndInit. Each row holds Loops, No, Cond and four bonus
 * pairs, filled lazily. Any getter calls Initialize, and its first pass reads every column before
 * deferring to ThemeConfig.Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringPassConfigCategory : ThemeConfigCategory
    {
        /// <summary>
        /// Null before EndInit runs. Afterwards it holds the most recent instance to finish
        /// EndInit.
        /// </summary>
        public static SpringPassConfigCategory Instance;

        public override Type ConfigType => typeof(SpringPassConfig);
        public override string ConfigFile => "Theme/SpringPassConfig";

        public override void EndInit()
        {
			base.EndInit();
			// Set after base.EndInit, so it is published only when base setup succeeds.
			Instance = this;
        }
    }

    public class SpringPassConfig : ThemeConfig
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
		/// The getters load on demand, so reading Cond first still fills all eleven fields. The
		/// protected setters bypass Initialize to avoid recursion.
		/// </summary>
		public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; }}
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; }}
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; }}
		/// <summary>
		/// Four bonus pairs live here, one fewer than the VIP rows. They are declared on this
		/// class, not overridden.
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; }}
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; }}
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; }}
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; }}
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; }}
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; }}
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; }}
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; }}

		public SpringPassConfig()
		{
			// True before any lazy load runs.
			m_HasBonus = true;
		}

        public override bool Initialize()
        {
			// Repeat calls return false here without reading any column again.
			if(m_Initialized)
			{
				return false;
			}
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
            // Returns the base result on the first load.
            return base.Initialize();
        }
    }
}
