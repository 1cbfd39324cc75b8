/*
 * Maps the ExpiredItemConfig table to rows that carry an ItemId and an ItemNum. Both values are
 * loaded together the first time either getter runs.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ExpiredItemConfigCategory : ACategory<ExpiredItemConfig>
	{
		public static ExpiredItemConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (ExpiredItemConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "ExpiredItemConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ExpiredItemConfig : IConfig
	{
		protected int m_ItemId;
		protected int m_ItemNum;
		
		public int ItemId
		{
			get
			{
				Initialize();
				return m_ItemId;
			}
			protected set
			{
				m_ItemId = value;
			}
		}
		public int ItemNum
		{
			get
			{
				Initialize();
				return m_ItemNum;
			}
			protected set
			{
				m_ItemNum = value;
			}
		}
		public ExpiredItemConfig()
		{
			m_HasBonus = false;
		}
		
		/// <summary>
		/// Returns false without reading when the row is already loaded. On the first call it sets
		/// ItemId and ItemNum, whose setters skip Initialize and so do not recurse, and then
		/// returns the base result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			ItemId = QueryInt("ItemId");
			ItemNum = QueryInt("ItemNum");
			return base.Initialize();
		}
	}
}
