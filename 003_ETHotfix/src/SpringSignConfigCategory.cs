/*
 * Loads the Theme/SpringSignConfig table and defines its row type with Group, No, Cond, Desc and
 * three bonus pairs. Instance is published after base EndInit. Each row fills its fields on the
 * first property read, when the getter calls Initialize. Initialize then returns the base result,
 * and it returns false on later calls once m_Initialized is true.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringSignConfigCategory : ThemeConfigCategory
    {
        /// <summary>
        /// Holds the last category to finish EndInit. It is null before that.
        /// </summary>
        public static SpringSignConfigCategory Instance;

        public override Type ConfigType => typeof(SpringSignConfig);
        public override string ConfigFile => "Theme/SpringSignConfig";

        public override void EndInit()
        {
			base.EndInit();
			// Set after the base call so that a failed base EndInit does not publish this
			// instance.
			Instance = this;
        }
    }

    public class SpringSignConfig : ThemeConfig
    {
		protected int m_Group;
		protected int m_No;
		protected int m_Cond;
		protected string m_Desc;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		
		/// <summary>
		/// The first access to any property loads all ten fields. The protected setters do not
		/// reload.
		/// </summary>
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; }}
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; }}
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; }}
		public override string Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; }}
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; }}
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; }}
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; }}
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; }}
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; }}
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; }}

		public SpringSignConfig()
		{
			// Set before any getter can trigger a load.
			m_HasBonus = true;
		}

        public override bool Initialize()
        {
			// Repeat calls return false here.
			if(m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Desc = QueryString("Desc");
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
