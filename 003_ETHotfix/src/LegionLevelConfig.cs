/*
 * Loads legion level rows from Legion/LegionLevelConfig, each listing Exp, MemberNum, ViceLeader
 * and Active values and no rewards. The category sets Instance after base.EndInit, and a row reads
 * its four columns the first time any getter calls Initialize.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionLevelConfigCategory: ACategory<LegionLevelConfig>
	{
		public static LegionLevelConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionLevelConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionLevelConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionLevelConfigCategory.Instance = this;
		}
	}

	public class LegionLevelConfig : IConfig
	{
		protected int m_Exp;

		protected int m_MemberNum;

		protected int m_ViceLeader;

		protected int m_Active;

		public int Exp { get{ Initialize(); return m_Exp; } protected set {m_Exp = value;} }

		public int MemberNum { get{ Initialize(); return m_MemberNum; } protected set {m_MemberNum = value;} }

		public int ViceLeader { get{ Initialize(); return m_ViceLeader; } protected set {m_ViceLeader = value;} }

		public int Active { get{ Initialize(); return m_Active; } protected set {m_Active = value;} }

		public LegionLevelConfig()
		{
			// False because this row has no Bonus columns.
			this.m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// All four are ints selected by the string keys, not by the property names.
			this.Exp = this.QueryInt("Exp");
			this.MemberNum = this.QueryInt("MemberNum");
			this.ViceLeader = this.QueryInt("ViceLeader");
			this.Active = this.QueryInt("Active");
			return base.Initialize();
		}
	}
}
