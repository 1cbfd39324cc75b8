/*
 * Defines the row type named by ThemeGiftTaskConfig_3Category.ConfigType, and the category that
 * loads ThemeGiftTaskConfig_4 rows from Theme/ThemeGiftTaskConfig_4. Each getter triggers a
 * one-time fill of ten columns through QueryInt and QueryString, and later reads return the stored
 * fields. Once its base EndInit completes, the category stores itself in a static Instance.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class ThemeGiftTaskConfig_3 : ThemeTaskConfig
	{
		protected int m_Group;
		protected int m_No;
		protected int m_Cond;
		protected string m_Icon;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
        /// <summary>
        /// Each BonusId/BonusNum pair is read as two separate integer columns. For example, the
        /// first read of BonusNum2 runs all ten queries, and a second read runs none.
        /// </summary>
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        public ThemeGiftTaskConfig_3() : base()
        {
			// Sets the inherited flag for every row of this type, before any column has been read.
			m_HasBonus = true;
        }

        public override bool Initialize() {
            // The getters discard the returned bool, so only a direct caller sees false, which
            // marks an already-filled row.
            if (m_Initialized) return false;

            Group = QueryInt("Group");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            Icon = QueryString("Icon");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");

            // The base call comes last, so every field here is already assigned by the time the
            // base logic runs.
            return base.Initialize();
        }
    }

    [Config(-1073741568)]
    public class ThemeGiftTaskConfig_4Category : ThemeTaskConfigCategory
	{
    	public static ThemeGiftTaskConfig_4Category Instance = null;

        public override Type ConfigType { get { return typeof(ThemeGiftTaskConfig_4); } }
        public override string ConfigFile { get{ return "Theme/ThemeGiftTaskConfig_4"; } }

        public override void EndInit()
        {
            base.EndInit();
            // Instance is assigned after the base setup. A later EndInit on another instance
            // replaces the stored reference.
            Instance = this;
        }
	}
}
