/*
 * Holds one row of the diamond adventure table: a board cell's difficulty, position, last-cell
 * flag, event type, battle and story links, display image, up to three rewards and a displayed
 * power value. Every public getter calls Initialize before returning its backing field, so the
 * values are read through the base class's Query helpers on first access rather than at
 * construction. Initialize fills all eighteen fields in one pass through the protected setters.
 * Its m_Initialized check makes later calls return at once. The constructor marks the row as
 * carrying bonus data for the base class.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 钻石冒险活动数据
	/// </summary>
	public class DiamondAdventureDataConfig : IConfig
	{
		/// <summary>难度</summary>
		protected int m_Level;
		
		/// <summary>位置顺序</summary>
		protected int m_Index;
		
		/// <summary>是否是最后一个格子</summary>
		protected bool m_IsLast;
		
		/// <summary>格子事件类型（1：无；2：剧情；3：战斗；4：奖励）</summary>
		protected int m_EventType;
		
		/// <summary>战斗ID（对应ArenaConfig）</summary>
		protected int m_BattleId;
		
		/// <summary>战斗敌人等级（NPCLevelConfig）</summary>
		protected int m_EnmyLevel;
		
		/// <summary>结局剧情ID（StoryConfig）</summary>
		protected int m_PlotId;
		
		/// <summary>显示格子图片（当没有战斗和剧情时）（1：空格，2：奖励箱）</summary>
		protected int m_ShowImg;
		
		/// <summary>奖励类型1</summary>
		protected ItemType m_BonusType1;
		
		/// <summary>奖励数量1</summary>
		protected int m_BonusNum1;
		
		/// <summary>奖励ID1</summary>
		protected int m_BonusId1;
		
		/// <summary>奖励类型2</summary>
		protected ItemType m_BonusType2;
		
		/// <summary>奖励数量2</summary>
		protected int m_BonusNum2;
		
		/// <summary>奖励ID2</summary>
		protected int m_BonusId2;
		
		/// <summary>奖励类型3</summary>
		protected ItemType m_BonusType3;
		
		/// <summary>奖励数量3</summary>
		protected int m_BonusNum3;
		
		/// <summary>奖励ID3</summary>
		protected int m_BonusId3;

		/// <summary>
		/// 当这个格子是剧情的时候，剧情显示的战力
		/// </summary>
		protected long m_ShowPower;
		
				
		/// <summary>难度</summary>
		public int Level
		{
			// Lazy read. Initialize runs before the field is returned, so the first read of any
			// property loads the whole row. Later reads return the field directly once
			// m_Initialized is true.
			get
			{
				Initialize();
				return m_Level;
			}
			// The setter only writes the field. Initialize uses it, and code outside the class
			// hierarchy cannot change the value.
			protected set => m_Level = value;
		}

				
        /// <summary>位置顺序</summary>
		public int Index
		{
			get
			{
				Initialize();
				return m_Index;
			}
			protected set => m_Index = value;
		}

				
        /// <summary>是否是最后一个格子</summary>
		public bool IsLast
		{
			get
			{
				Initialize();
				return m_IsLast;
			}
			protected set => m_IsLast = value;
		}

				
        /// <summary>格子事件类型（1：无；2：剧情；3：战斗；4：奖励）</summary>
		public int EventType
		{
			get
			{
				Initialize();
				return m_EventType;
			}
			protected set => m_EventType = value;
		}

				
        /// <summary>战斗ID（对应ArenaConfig）</summary>
		public int BattleId
		{
			get
			{
				Initialize();
				return m_BattleId;
			}
			protected set => m_BattleId = value;
		}

				
        /// <summary>战斗敌人等级（NPCLevelConfig）</summary>
		public int EnmyLevel
		{
			get
			{
				Initialize();
				return m_EnmyLevel;
			}
			protected set => m_EnmyLevel = value;
		}

				
        /// <summary>结局剧情ID（StoryConfig）</summary>
		public int PlotId
		{
			get
			{
				Initialize();
				return m_PlotId;
			}
			protected set => m_PlotId = value;
		}

				
        /// <summary>显示格子图片（当没有战斗和剧情时）（1：空格，2：奖励箱）</summary>
		public int ShowImg
		{
			get
			{
				Initialize();
				return m_ShowImg;
			}
			protected set => m_ShowImg = value;
		}

				
        /// <summary>奖励类型1</summary>
		public ItemType BonusType1
		{
			get
			{
				Initialize();
				return m_BonusType1;
			}
			protected set => m_BonusType1 = value;
		}

				
        /// <summary>奖励数量1</summary>
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set => m_BonusNum1 = value;
		}

				
        /// <summary>奖励ID1</summary>
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set => m_BonusId1 = value;
		}

				
        /// <summary>奖励类型2</summary>
		public ItemType BonusType2
		{
			get
			{
				Initialize();
				return m_BonusType2;
			}
			protected set => m_BonusType2 = value;
		}

				
        /// <summary>奖励数量2</summary>
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set => m_BonusNum2 = value;
		}

				
        /// <summary>奖励ID2</summary>
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set => m_BonusId2 = value;
		}

				
        /// <summary>奖励类型3</summary>
		public ItemType BonusType3
		{
			get
			{
				Initialize();
				return m_BonusType3;
			}
			protected set => m_BonusType3 = value;
		}

				
        /// <summary>奖励数量3</summary>
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set => m_BonusNum3 = value;
		}

				
        /// <summary>奖励ID3</summary>
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set => m_BonusId3 = value;
		}

				
        /// <summary>
        /// 当这个格子是剧情的时候，剧情显示的战力
        /// </summary>
		public long ShowPower
		{
			get
			{
				Initialize();
				return m_ShowPower;
			}
			protected set => m_ShowPower = value;
		}
		
		/// <summary>
		/// Sets m_HasBonus at construction, so it is in place before any column is loaded.
		/// </summary>
		public DiamondAdventureDataConfig()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false when the row is already initialized. Otherwise it reads every column and
		/// returns whatever base.Initialize returns.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Values are assigned through the setters, not read through the getters. Reading a
			// getter here would call Initialize again before the flag is set.
			Level = QueryInt("Level");
			Index = QueryInt("Index");
			IsLast = QueryBoolean("IsLast");
			EventType = QueryInt("EventType");
			BattleId = QueryInt("BattleId");
			EnmyLevel = QueryInt("EnmyLevel");
			PlotId = QueryInt("PlotId");
			ShowImg = QueryInt("ShowImg");
			// The three bonus types are parsed as ItemType enums by column name. Each type pairs
			// with the number and id read right after it.
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId1 = QueryInt("BonusId1");
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId2 = QueryInt("BonusId2");
			BonusType3 = QueryEnum<ItemType>("BonusType3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId3 = QueryInt("BonusId3");
			// ShowPower is read as a long, unlike the int columns, so power values beyond the int
			// range are kept.
			ShowPower = QueryLong("ShowPower");
			return base.Initialize();
		}
	}
}
