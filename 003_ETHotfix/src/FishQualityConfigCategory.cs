/*
 * Holds the Fish/FishQualityConfig table, whose rows give a Diamond amount and a BonusItem with a
 * BonusNum. Like the other rows, values are pulled from the row by Initialize the first time any
 * getter is used.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class FishQualityConfigCategory : ACategory<FishQualityConfig>
	{
		public static FishQualityConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (FishQualityConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Fish/FishQualityConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class FishQualityConfig : IConfig
	{
		protected int m_Diamond;
		protected int m_BonusItem;
		protected int m_BonusNum;
		
		public int Diamond
		{
			get
			{
				Initialize();
				return m_Diamond;
			}
			protected set
			{
				m_Diamond = value;
			}
		}
		public int BonusItem
		{
			get
			{
				Initialize();
				return m_BonusItem;
			}
			protected set
			{
				m_BonusItem = value;
			}
		}
		public int BonusNum
		{
			get
			{
				Initialize();
				return m_BonusNum;
			}
			protected set
			{
				m_BonusNum = value;
			}
		}
		/// <summary>
		/// m_HasBonus is false for this row. The flag is set by the constructor, not derived from
		/// the BonusItem or BonusNum columns.
		/// </summary>
		public FishQualityConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Diamond = QueryInt("Diamond");
			BonusItem = QueryInt("BonusItem");
			BonusNum = QueryInt("BonusNum");
			return base.Initialize();
		}
	}
}
