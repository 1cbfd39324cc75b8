using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 无人机等级模板
	/// </summary>
	public class DroneLevelConfig: IConfig
	{
		/// <summary>
		/// 分组
		/// </summary>
		protected int m_Group;
		/// <summary>
		/// 序号
		/// </summary>
		protected int m_Index;
		/// <summary>
		/// 等级下限
		/// </summary>
		protected int m_Min;
		/// <summary>
		/// 等级上限
		/// </summary>
		protected int m_Max;
		/// <summary>
		/// 开启各槽位消耗
		/// </summary>
		protected int m_SlotCost;
		/// <summary>
		/// 升级无人机单级消耗
		/// </summary>
		protected int m_LevelCost;
		/// <summary>
		/// 升级无人机单级金币
		/// </summary>
		protected int m_LevelGold;
		/// <summary>
		/// 无人机等级突破消耗
		/// </summary>
		protected int m_BreakCost;
		/// <summary>
		/// 无人机等级突破金币
		/// </summary>
		protected int m_BreakGold;
		/// <summary>
		/// 单级升级增加无人机评分
		/// </summary>
		protected int m_LevelScore;
		/// <summary>
		/// 等级突破增加无人机评分
		/// </summary>
		protected int m_BreakScore;
		/// <summary>
		/// 增加生命
		/// </summary>
		protected int m_Hp;
		/// <summary>
		/// 增加攻击
		/// </summary>
		protected int m_Atk;
		/// <summary>
		/// 增加防御
		/// </summary>
		protected int m_Def;
		/// <summary>
		/// 增加法强
		/// </summary>
		protected int m_Res;
		/// <summary>
		/// 开启槽位增加血量万分比
		/// </summary>
		protected int m_SlotHp;
		/// <summary>
		/// 开启槽位增加攻击万分比
		/// </summary>
		protected int m_SlotAtk;
		/// <summary>
		/// 开启槽位增加防御万分比
		/// </summary>
		protected int m_SlotDef;
		/// <summary>
		/// 开启槽位增加法强万分比
		/// </summary>
		protected int m_SlotRes;
		/// <summary>
		/// 突破增加血量万分比
		/// </summary>
		protected int m_BreakHp;
		/// <summary>
		/// 突破增加攻击万分比
		/// </summary>
		protected int m_BreakAtk;
		/// <summary>
		/// 突破增加防御万分比
		/// </summary>
		protected int m_BreakDef;
		/// <summary>
		/// 突破增加法强万分比
		/// </summary>
		protected int m_BreakRes;
		/// <summary>
		/// The per-slot item values read by GetFakeItem.
		/// </summary>
		protected int m_ItemAtk;
		protected int m_ItemDef;
		protected int m_ItemRes;
		protected int m_ItemHp;

		/// <summary>
		/// Slots map in this order: 1 is attack, 2 is hp, 3 is defence, 4 is resistance. Any other
		/// slot yields 0.
		/// </summary>
		public int GetFakeItem(int slotIndex)
		{
			var value = 0;
			if (slotIndex == 1)
			{
				value = ItemAtk;
			}
			else if (slotIndex == 2)
			{
				value = ItemHp;
			}
			else if (slotIndex == 3)
			{
				value = ItemDef;
			}
			else if (slotIndex == 4)
			{
				value = ItemRes;
			}

			return value;
		}
		
		/// <summary>
		/// 分组
		/// </summary>
		public int		Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set => m_Group = value;
		}
		/// <summary>
		/// 序号
		/// </summary>
		public int		Index
		{
			get
			{
				Initialize();
				return m_Index;
			}
			protected set => m_Index = value;
		}
		/// <summary>
		/// 等级下限
		/// </summary>
		public int		Min
		{
			get
			{
				Initialize();
				return m_Min;
			}
			protected set => m_Min = value;
		}
		/// <summary>
		/// 等级上限
		/// </summary>
		public int		Max
		{
			get
			{
				Initialize();
				return m_Max;
			}
			protected set => m_Max = value;
		}
		/// <summary>
		/// 开启各槽位消耗
		/// </summary>
		public int		SlotCost
		{
			get
			{
				Initialize();
				return m_SlotCost;
			}
			protected set => m_SlotCost = value;
		}
		/// <summary>
		/// 升级无人机单级消耗
		/// </summary>
		public int		LevelCost
		{
			get
			{
				Initialize();
				return m_LevelCost;
			}
			protected set => m_LevelCost = value;
		}
		/// <summary>
		/// 升级无人机单级金币
		/// </summary>
		public int		LevelGold
		{
			get
			{
				Initialize();
				return m_LevelGold;
			}
			protected set => m_LevelGold = value;
		}
		/// <summary>
		/// 无人机等级突破消耗
		/// </summary>
		public int		BreakCost
		{
			get
			{
				Initialize();
				return m_BreakCost;
			}
			protected set => m_BreakCost = value;
		}
		/// <summary>
		/// 无人机等级突破金币
		/// </summary>
		public int		BreakGold
		{
			get
			{
				Initialize();
				return m_BreakGold;
			}
			protected set => m_BreakGold = value;
		}
		/// <summary>
		/// 单级升级增加无人机评分
		/// </summary>
		public int		LevelScore
		{
			get
			{
				Initialize();
				return m_LevelScore;
			}
			protected set => m_LevelScore = value;
		}
		/// <summary>
		/// 等级突破增加无人机评分
		/// </summary>
		public int		BreakScore
		{
			get
			{
				Initialize();
				return m_BreakScore;
			}
			protected set => m_BreakScore = value;
		}
		/// <summary>
		/// 增加生命
		/// </summary>
		public int		Hp
		{
			get
			{
				Initialize();
				return m_Hp;
			}
			protected set => m_Hp = value;
		}
		/// <summary>
		/// 增加攻击
		/// </summary>
		public int		Atk
		{
			get
			{
				Initialize();
				return m_Atk;
			}
			protected set => m_Atk = value;
		}
		/// <summary>
		/// 增加防御
		/// </summary>
		public int		Def
		{
			get
			{
				Initialize();
				return m_Def;
			}
			protected set => m_Def = value;
		}
		/// <summary>
		/// 增加法强
		/// </summary>
		public int		Res
		{
			get
			{
				Initialize();
				return m_Res;
			}
			protected set => m_Res = value;
		}
		/// <summary>
		/// 开启槽位增加血量万分比
		/// </summary>
		public int		SlotHp
		{
			get
			{
				Initialize();
				return m_SlotHp;
			}
			protected set => m_SlotHp = value;
		}
		/// <summary>
		/// 开启槽位增加攻击万分比
		/// </summary>
		public int		SlotAtk
		{
			get
			{
				Initialize();
				return m_SlotAtk;
			}
			protected set => m_SlotAtk = value;
		}
		/// <summary>
		/// 开启槽位增加防御万分比
		/// </summary>
		public int		SlotDef
		{
			get
			{
				Initialize();
				return m_SlotDef;
			}
			protected set => m_SlotDef = value;
		}
		/// <summary>
		/// 开启槽位增加法强万分比
		/// </summary>
		public int		SlotRes
		{
			get
			{
				Initialize();
				return m_SlotRes;
			}
			protected set => m_SlotRes = value;
		}
		/// <summary>
		/// 突破增加血量万分比
		/// </summary>
		public int		BreakHp
		{
			get
			{
				Initialize();
				return m_BreakHp;
			}
			protected set => m_BreakHp = value;
		}
		/// <summary>
		/// 突破增加攻击万分比
		/// </summary>
		public int		BreakAtk
		{
			get
			{
				Initialize();
				return m_BreakAtk;
			}
			protected set => m_BreakAtk = value;
		}
		/// <summary>
		/// 突破增加防御万分比
		/// </summary>
		public int		BreakDef
		{
			get
			{
				Initialize();
				return m_BreakDef;
			}
			protected set => m_BreakDef = value;
		}
		/// <summary>
		/// 突破增加法强万分比
		/// </summary>
		public int		BreakRes
		{
			get
			{
				Initialize();
				return m_BreakRes;
			}
			protected set => m_BreakRes = value;
		}
		public int		ItemAtk
		{
			get
			{
				Initialize();
				return m_ItemAtk;
			}
			protected set => m_ItemAtk = value;
		}
		public int		ItemDef
		{
			get
			{
				Initialize();
				return m_ItemDef;
			}
			protected set => m_ItemDef = value;
		}
		public int		ItemRes
		{
			get
			{
				Initialize();
				return m_ItemRes;
			}
			protected set => m_ItemRes = value;
		}
		public int		ItemHp
		{
			get
			{
				Initialize();
				return m_ItemHp;
			}
			protected set => m_ItemHp = value;
		}

		/// <summary>
		/// Rows of this table carry no bonus data.
		/// </summary>
		public DroneLevelConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Reads every column once; later calls return false and leave the values unchanged.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) return false;
			
			Group = QueryInt("Group");
			Index = QueryInt("Index");
			Min = QueryInt("Min");
			Max = QueryInt("Max");
			SlotCost = QueryInt("SlotCost");
			LevelCost = QueryInt("LevelCost");
			LevelGold = QueryInt("LevelGold");
			BreakCost = QueryInt("BreakCost");
			BreakGold = QueryInt("BreakGold");
			LevelScore = QueryInt("LevelScore");
			BreakScore = QueryInt("BreakScore");
			Hp = QueryInt("Hp");
			Atk = QueryInt("Atk");
			Def = QueryInt("Def");
			Res = QueryInt("Res");
			SlotHp = QueryInt("SlotHp");
			SlotAtk = QueryInt("SlotAtk");
			SlotDef = QueryInt("SlotDef");
			SlotRes = QueryInt("SlotRes");
			BreakHp = QueryInt("BreakHp");
			BreakAtk = QueryInt("BreakAtk");
			BreakDef = QueryInt("BreakDef");
			BreakRes = QueryInt("BreakRes");
			ItemAtk = QueryInt("ItemAtk");
			ItemDef = QueryInt("ItemDef");
			ItemRes = QueryInt("ItemRes");
			ItemHp = QueryInt("ItemHp");
			
			return base.Initialize();
		}
	}
}
