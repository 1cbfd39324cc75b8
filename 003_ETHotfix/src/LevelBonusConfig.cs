/*
 * Loads the chapter level reward table from Chapters/LevelBonusConfig, and the SingleTon category
 * publishes itself through the static Instance after base.EndInit(). Each LevelBonusConfig row
 * holds a chapter and level number, amounts of gold, diamond and unit experience, and five bonus
 * slots. Each slot is a triple of an ItemType, a quantity and an id, read in that order. QueryEnum
 * parses the type column straight into the enum. As in the other rows, nothing is read until a
 * property getter calls Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// ConfigAttribute takes the ConfigType as an int cast, so the attribute argument is the enum's
	/// underlying value.
	/// </summary>
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LevelBonusConfigCategory: ACategory<LevelBonusConfig>
	{
		/// <summary>
		/// Null until EndInit has run; code that reads LevelBonusConfigCategory.Instance earlier
		/// gets null.
		/// </summary>
		public static LevelBonusConfigCategory Instance;
	
		public override System.Type ConfigType { get { return typeof(LevelBonusConfig);}}
			
		/// <summary>
		/// Resource path of the table; it sits under Chapters, beside LevelConfig and
		/// LevelBuffConfig.
		/// </summary>
		public override string ConfigFile { get { return "Chapters/LevelBonusConfig"; } }
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class LevelBonusConfig: IConfig
	{
		protected int m_Chapter;
		protected int m_Level;
		protected int m_Gold;
		protected int m_Diamond;
		protected int m_UnitExp;
		/// <summary>
		/// Bonus slots are stored as type, quantity and id triples, an order that differs from the
		/// id-then-quantity pairs of the Legion rows.
		/// </summary>
		protected ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected ItemType m_BonusType2;
		protected int m_BonusNum2;
		protected int m_BonusId2;
		protected ItemType m_BonusType3;
		protected int m_BonusNum3;
		protected int m_BonusId3;
		protected ItemType m_BonusType4;
		protected int m_BonusNum4;
		protected int m_BonusId4;
		protected ItemType m_BonusType5;
		protected int m_BonusNum5;
		protected int m_BonusId5;

		/// <summary>
		/// 章节
		/// </summary>
		public int Chapter { get { Initialize(); return m_Chapter; } protected set { m_Chapter = value; } }
		
		/// <summary>
		/// 关卡
		/// </summary>
		public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }
		
		/// <summary>
		/// 关卡金币
		/// </summary>
		public int Gold { get { Initialize(); return m_Gold; } protected set { m_Gold = value; } }
		
		/// <summary>
		/// 关卡奖励钻石
		/// </summary>
		public int Diamond { get { Initialize(); return m_Diamond; } protected set { m_Diamond = value; } }
		
		/// <summary>
		/// 关卡奖励卡牌经验
		/// </summary>
		public int UnitExp { get { Initialize(); return m_UnitExp; } protected set { m_UnitExp = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具类型1
		/// </summary>
		public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具数量1
		/// </summary>
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具ID1
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具类型2
		/// </summary>
		public ItemType BonusType2 { get { Initialize(); return m_BonusType2; } protected set { m_BonusType2 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具数量2
		/// </summary>
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具ID2
		/// </summary>
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具类型3
		/// </summary>
		public ItemType BonusType3 { get { Initialize(); return m_BonusType3; } protected set { m_BonusType3 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具数量3
		/// </summary>
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具ID3
		/// </summary>
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具类型4
		/// </summary>
		public ItemType BonusType4 { get { Initialize(); return m_BonusType4; } protected set { m_BonusType4 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具数量4
		/// </summary>
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具ID4
		/// </summary>
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具类型5
		/// </summary>
		public ItemType BonusType5 { get { Initialize(); return m_BonusType5; } protected set { m_BonusType5 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具数量5
		/// </summary>
		public int BonusNum5 { get { Initialize(); return m_BonusNum5; } protected set { m_BonusNum5 = value; } }
		
		/// <summary>
		/// 关卡首次掉落道具ID5
		/// </summary>
		public int BonusId5 { get { Initialize(); return m_BonusId5; } protected set { m_BonusId5 = value; } }
		
		
		/// <summary>
		/// Marks this row type as carrying bonus columns.
		/// </summary>
		public LevelBonusConfig()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// Fills all twenty fields in a single pass. A later call sees m_Initialized and returns
		/// false before any QueryInt runs, leaving the loaded values in place.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			// Chapter and Level are plain ints read like the reward amounts; nothing here checks
			// that they are positive or that the pair is unique.
			Chapter = QueryInt("Chapter");
			Level = QueryInt("Level");
			Gold = QueryInt("Gold");
			Diamond = QueryInt("Diamond");
			UnitExp = QueryInt("UnitExp");
			// QueryEnum<ItemType> turns the column into an ItemType, and the slot's quantity and
			// id are read right after it with QueryInt.
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId1 = QueryInt("BonusId1");
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId2 = QueryInt("BonusId2");
			BonusType3 = QueryEnum<ItemType>("BonusType3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId3 = QueryInt("BonusId3");
			BonusType4 = QueryEnum<ItemType>("BonusType4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId4 = QueryInt("BonusId4");
			// The fifth slot ends the read. Nothing loops over slot numbers, so adding a sixth
			// slot needs a new field, a new property and new lines here.
			BonusType5 = QueryEnum<ItemType>("BonusType5");
			BonusNum5 = QueryInt("BonusNum5");
			BonusId5 = QueryInt("BonusId5");
			
			return base.Initialize();
		}
	}
}
