/*
 * Loads the Theme/SpringOutingWishConfig table and defines its row type. The category stores
 * itself in Instance once base EndInit has run. Rows load Group, No, Desc, a HasLock flag and
 * three bonus pairs lazily, when any getter first calls Initialize. After m_Initialized is true,
 * Initialize returns false without rereading.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringOutingWishConfigCategory : ThemeConfigCategory
    {
        public static SpringOutingWishConfigCategory Instance;

        public override Type ConfigType => typeof(SpringOutingWishConfig);
        public override string ConfigFile => "Theme/SpringOutingWishConfig";

        public override void EndInit()
        {
			base.EndInit();
			// Published after base.EndInit so that Instance never points at a category whose base
			// setup threw.
			Instance = this;
        }
    }

    public class SpringOutingWishConfig : ThemeConfig
    {
		protected int m_Group;
		protected int m_No;
		protected string m_Desc;
		/// <summary>
		/// Set from a boolean column, unlike the int and string fields around it. It reads false
		/// until Initialize has run.
		/// </summary>
		protected bool m_HasLock;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		
		/// <summary>
		/// Each getter triggers Initialize. The first access to, say, HasLock fills all ten fields
		/// before returning.
		/// </summary>
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; }}
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; }}
		public override string Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; }}
		public bool HasLock { get { Initialize(); return m_HasLock; } protected set { m_HasLock = value; }}
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; }}
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; }}
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; }}
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; }}
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; }}
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; }}

		public SpringOutingWishConfig()
		{
			// Set at construction, ahead of any Initialize call.
			m_HasBonus = true;
		}

        public override bool Initialize()
        {
			// Stops repeat loads and returns false.
			if(m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			No = QueryInt("No");
			Desc = QueryString("Desc");
			// Read through QueryBoolean, the only boolean column among these tables.
			HasLock = QueryBoolean("HasLock");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }
    }
}
