/*
 * Declares the loaded table at Equip/EquipComposeConfig and its row type, whose Item and Gold
 * columns are read lazily. Each property getter calls Initialize, which fills both fields on the
 * first read and returns early afterwards. The category publishes itself as Instance only after
 * base.EndInit completes.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipComposeConfigCategory : ACategory<EquipComposeConfig>
	{
		public static EquipComposeConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (EquipComposeConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Equip/EquipComposeConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class EquipComposeConfig : IConfig
	{
		protected int m_Item;
		protected int m_Gold;
		
		public int Item
		{
			get
			{
				Initialize();
				return m_Item;
			}
			protected set
			{
				m_Item = value;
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
		public EquipComposeConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Item = QueryInt("Item");
			Gold = QueryInt("Gold");
			return base.Initialize();
		}
	}
}
