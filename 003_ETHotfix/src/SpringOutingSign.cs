/*
 * Defines sign rows and their category; the category stores itself in a static Instance after its
 * base EndInit. Each row has a group, number, condition, a text description and three bonus
 * id/count pairs. Getters run Initialize first, so the first property read loads all ten values by
 * key and calls the base Initialize, while later reads go straight to the stored fields.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class SpringOutingSignConfigCategory: ThemeConfigCategory
	{
		public SpringOutingSignConfigCategory(){}
		
		public static SpringOutingSignConfigCategory Instance;
		
		public override Type ConfigType => typeof(SpringOutingSignConfig);
		public override string ConfigFile => "Theme/SpringOutingSignConfig";
		public override void EndInit()
		{
		    base.EndInit();
		    Instance = this;
		}
	}
	
	public class SpringOutingSignConfig : ThemeConfig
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
		
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		/// <summary>
		/// Desc is the only string field in this row and is read with QueryString rather than
		/// QueryInt.
		/// </summary>
		public override string Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		/// <summary>
		/// Marks the row as carrying bonus pairs.
		/// </summary>
		public SpringOutingSignConfig() { m_HasBonus = true; }

		public override bool Initialize()
		{
		    // Repeat calls stop here and return false; the flag itself is not set anywhere in this
		    // class.
		    if (m_Initialized)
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

		    // Its result is returned only for the first, loading call.
		    return base.Initialize();
		}

	}
}
