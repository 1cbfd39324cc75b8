/*
 * Loads the emblem-coin lode table from Lode/LodeEmblemCoinConfig. The category derives from
 * LodeConfigCategory and publishes itself as Instance after EndInit, and the rows derive from
 * LodeConfig. Five LodeConfig members are overridden here, among them Icon and the enum-typed
 * UpgradeType, so shared lode code reads them from this class. Two reward slots of ItemType,
 * quantity and id are declared only here. Initialize fills all eleven fields the first time any
 * getter runs.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LodeEmblemCoinConfigCategory: LodeConfigCategory
	{
		public static LodeEmblemCoinConfigCategory Instance;
	
		public override System.Type ConfigType { get { return typeof(LodeEmblemCoinConfig);}}
			
		public override string ConfigFile { get { return "Lode/LodeEmblemCoinConfig"; } }
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class LodeEmblemCoinConfig: LodeConfig
	{
		protected int m_Type;
		protected string m_Icon;
		/// <summary>
		/// m_UpgradeType is a LodeCondType enum, parsed from its column with QueryEnum like the
		/// ItemType reward fields.
		/// </summary>
		protected LodeCondType m_UpgradeType;
		protected int m_UpgradeValue;
		protected int m_Challenge;
		/// <summary>
		/// Reward slots are stored as type, quantity and id triples, the same layout
		/// LevelBonusConfig uses.
		/// </summary>
		protected ItemType m_BonusType1;
		protected int m_BonusNum1;
		protected int m_BonusId1;
		protected ItemType m_BonusType2;
		protected int m_BonusNum2;
		protected int m_BonusId2;

		/// <summary>
		/// 类型
		/// </summary>
		public override int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
		
		/// <summary>
		/// 标识
		/// </summary>
		public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
		
		/// <summary>
		/// 条件类型
		/// </summary>
		public override LodeCondType UpgradeType { get { Initialize(); return m_UpgradeType; } protected set { m_UpgradeType = value; } }
		
		/// <summary>
		/// 条件数值
		/// </summary>
		public override int UpgradeValue { get { Initialize(); return m_UpgradeValue; } protected set { m_UpgradeValue = value; } }
		
		/// <summary>
		/// 挑战次数
		/// </summary>
		public override int Challenge { get { Initialize(); return m_Challenge; } protected set { m_Challenge = value; } }
		
		/// <summary>
		/// 奖励1类型
		/// </summary>
		public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }
		
		/// <summary>
		/// 奖励1数量
		/// </summary>
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		/// <summary>
		/// 奖励1ID
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		
		/// <summary>
		/// 奖励2类型
		/// </summary>
		public ItemType BonusType2 { get { Initialize(); return m_BonusType2; } protected set { m_BonusType2 = value; } }
		
		/// <summary>
		/// 奖励2数量
		/// </summary>
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		
		/// <summary>
		/// 奖励2ID
		/// </summary>
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		
		
		public LodeEmblemCoinConfig()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// Returns false once the row is already loaded; otherwise it reads every column and
		/// returns base.Initialize().
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			Type = QueryInt("Type");
			Icon = QueryString("Icon");
			// UpgradeType and UpgradeValue are read side by side; nothing here checks the value
			// against the condition type.
			UpgradeType = QueryEnum<LodeCondType>("UpgradeType");
			UpgradeValue = QueryInt("UpgradeValue");
			Challenge = QueryInt("Challenge");
			// QueryEnum<ItemType> reads each slot's type, and the slot's quantity and id follow as
			// ints.
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId1 = QueryInt("BonusId1");
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId2 = QueryInt("BonusId2");
			
			return base.Initialize();
		}
	}
}
