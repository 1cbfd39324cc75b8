/*
 * Holds the Equip/EquipExpConfig table, whose rows expose Exp and Gold columns. Both are loaded
 * through Initialize the first time either property is read, in the same lazy pattern as the other
 * config rows.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipExpConfigCategory : ACategory<EquipExpConfig>
	{
		public static EquipExpConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (EquipExpConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Equip/EquipExpConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			// Instance is assigned after base.EndInit, so it stays null until the base finishes,
			// and a later EndInit on another instance replaces it.
			Instance = this;
		}
	}

	public class EquipExpConfig : IConfig
	{
		protected int m_Exp;
		protected int m_Gold;
		
		public int Exp
		{
			get
			{
				Initialize();
				return m_Exp;
			}
			protected set
			{
				m_Exp = value;
			}
		}
		public int Gold
		{
			get
			{
				Initialize();
				return m_Gold;
			}
			protected set
			{
				m_Gold = value;
			}
		}
		public EquipExpConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Exp = QueryInt("Exp");
			Gold = QueryInt("Gold");
			return base.Initialize();
		}
	}
}
