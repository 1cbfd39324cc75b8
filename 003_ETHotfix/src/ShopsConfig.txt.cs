/*
 * Holds one row of the shop table, and its named constants are shop IDs. Each property getter
 * calls Initialize, so columns are read on first access. GetCategory uses the Config column as the
 * name that fetches this shop's PlayShopConfigCategory from the ConfigComponent singleton. The
 * refresh-related columns describe how often and at what cost the shop's stock can be refreshed.
 */
using ETModel;

namespace ETHotfix
{	
	public class ShopsConfig: IConfig
	{
		public const int Daily = 2;
		public const int Dismiss = 3;
		public const int PrimaryLadder = 4;
		public const int Legion = 6;
		public const int Remnant = 8;
		public const int RaceDraw = 9;
		public const int Mystical = 10;
		public const int CastlePeak = 11;
		public const int ZoneDan = 12;
		public const int DiceMap = 14;
		public const int TrialTower = 15;
		public const int Part = 16;
		public const int ZoneCup = 17;
		public const int Emblem = 18;
		public const int GloryJourney = 19;
		public const int Abyss = 20;
		public const int GodRegion = 21;
		public const int Fishing = 22;
		public const int HeroSpirit = 25;
		public const int GodFall = 26;
		public const int Maze = 27;
		
		/// <summary>
		/// The string in the Config column selects which PlayShopConfigCategory is returned.
		/// </summary>
		public PlayShopConfigCategory GetCategory()
		{
			return SingleComponent<ConfigComponent>.Instance.GetCategory<PlayShopConfigCategory>(Config);
		}

		
		protected bool m_Disable;
		/// <summary>
		/// 是否禁用
		/// </summary>
		public bool Disable
		{
			get 
			{
				Initialize();
				return m_Disable; 
			}
			protected set
			{
				m_Disable = value;
			}
		}
		
		protected string m_Name;
		/// <summary>
		/// 名称
		/// </summary>
		public string Name
		{
			get 
			{
				Initialize();
				return m_Name; 
			}
			protected set
			{
				m_Name = value;
			}
		}
		
		/// <summary>
		/// Holds the name GetCategory passes to ConfigComponent, so it has to match a loaded
		/// category.
		/// </summary>
		protected string m_Config;
		/// <summary>
		/// 商店配置
		/// </summary>
		public string Config
		{
			get 
			{
				Initialize();
				return m_Config; 
			}
			protected set
			{
				m_Config = value;
			}
		}
		
		protected string m_Entity;
		/// <summary>
		/// 商店处理实体
		/// </summary>
		public string Entity
		{
			get 
			{
				Initialize();
				return m_Entity; 
			}
			protected set
			{
				m_Entity = value;
			}
		}
		
		protected string m_Handler;
		/// <summary>
		/// 商店处理器
		/// </summary>
		public string Handler
		{
			get 
			{
				Initialize();
				return m_Handler; 
			}
			protected set
			{
				m_Handler = value;
			}
		}
		
		/// <summary>
		/// ShopsConfigCategory groups shops by this value, and TryUnlock refreshes every shop whose
		/// value matches.
		/// </summary>
		protected int m_Unlock;
		/// <summary>
		/// 解锁ID
		/// </summary>
		public int Unlock
		{
			get 
			{
				Initialize();
				return m_Unlock; 
			}
			protected set
			{
				m_Unlock = value;
			}
		}
		
		/// <summary>
		/// Read together with IntervalUnit, which gives the unit of time this count is measured in.
		/// </summary>
		protected int m_Interval;
		/// <summary>
		/// 刷新频率
		/// </summary>
		public int Interval
		{
			get 
			{
				Initialize();
				return m_Interval; 
			}
			protected set
			{
				m_Interval = value;
			}
		}
		
		protected TimeUnitType m_IntervalUnit;
		/// <summary>
		/// 频率单位
		/// </summary>
		public TimeUnitType IntervalUnit
		{
			get 
			{
				Initialize();
				return m_IntervalUnit; 
			}
			protected set
			{
				m_IntervalUnit = value;
			}
		}
		
		protected bool m_IsRefresh;
		/// <summary>
		/// 是否支持刷新
		/// </summary>
		public bool IsRefresh
		{
			get 
			{
				Initialize();
				return m_IsRefresh; 
			}
			protected set
			{
				m_IsRefresh = value;
			}
		}
		
		protected int m_RefreshCount;
		/// <summary>
		/// 可刷新次数
		/// </summary>
		public int RefreshCount
		{
			get 
			{
				Initialize();
				return m_RefreshCount; 
			}
			protected set
			{
				m_RefreshCount = value;
			}
		}
		
		/// <summary>
		/// Paired with RefCostICount, which is the amount of this item a refresh costs.
		/// </summary>
		protected int m_RefCostItem;
		/// <summary>
		/// 刷新花费item
		/// </summary>
		public int RefCostItem
		{
			get 
			{
				Initialize();
				return m_RefCostItem; 
			}
			protected set
			{
				m_RefCostItem = value;
			}
		}
		
		protected int m_RefCostICount;
		/// <summary>
		/// 刷新花费数量
		/// </summary>
		public int RefCostICount
		{
			get 
			{
				Initialize();
				return m_RefCostICount; 
			}
			protected set
			{
				m_RefCostICount = value;
			}
		}
		
		protected bool m_LimitRefresh;
		/// <summary>
		/// 限购刷新
		/// </summary>
		public bool LimitRefresh
		{
			get 
			{
				Initialize();
				return m_LimitRefresh; 
			}
			protected set
			{
				m_LimitRefresh = value;
			}
		}
		
		/// <summary>
		/// Both RefRecord and BuyRecord are kept as strings, read straight from their columns.
		/// </summary>
		protected string m_RefRecord;
		/// <summary>
		/// 刷新次数计数
		/// </summary>
		public string RefRecord
		{
			get 
			{
				Initialize();
				return m_RefRecord; 
			}
			protected set
			{
				m_RefRecord = value;
			}
		}
		
		protected string m_BuyRecord;
		/// <summary>
		/// 购买计数
		/// </summary>
		public string BuyRecord
		{
			get 
			{
				Initialize();
				return m_BuyRecord; 
			}
			protected set
			{
				m_BuyRecord = value;
			}
		}

		public ShopsConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Reads every column through the protected setters and then calls the base Initialize. It
		/// returns false without reading when m_Initialized is already set.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) return false;
			Disable = QueryBoolean("Disable");
			Name = QueryString("Name");
			Config = QueryString("Config");
			Entity = QueryString("Entity");
			Handler = QueryString("Handler");
			Unlock = QueryInt("Unlock");
			Interval = QueryInt("Interval");
			IntervalUnit = QueryEnum<TimeUnitType>("IntervalUnit");
			IsRefresh = QueryBoolean("IsRefresh");
			RefreshCount = QueryInt("RefreshCount");
			RefCostItem = QueryInt("RefCostItem");
			RefCostICount = QueryInt("RefCostICount");
			LimitRefresh = QueryBoolean("LimitRefresh");
			RefRecord = QueryString("RefRecord");
			BuyRecord = QueryString("BuyRecord");
			return base.Initialize();
		}

		
	}
}
