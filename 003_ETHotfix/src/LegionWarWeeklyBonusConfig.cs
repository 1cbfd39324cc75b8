/*
 * Loads the weekly legion-war rank reward table. Its category derives from
 * RankGroupBonusConfigCategory and is registered as ConfigType.Rank, and each row derives from
 * RankBonusConfig. Group, Max and Min override base members, so code working through the base
 * types can read a row's rank group and bounds without knowing this class. The five item-id and
 * quantity pairs are declared only here. All values are read lazily on first property access.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Registered with ConfigType.Rank, not SingleTon as the Legion categories beside it are, and
	/// based on RankGroupBonusConfigCategory rather than ACategory.
	/// </summary>
	[ConfigAttribute((int)ETModel.ConfigType.Rank)]
	public class LegionWarWeeklyBonusConfigCategory: RankGroupBonusConfigCategory
	{
		public static LegionWarWeeklyBonusConfigCategory Instance;
	
		public override System.Type ConfigType { get { return typeof(LegionWarWeeklyBonusConfig);}}
			
		public override string ConfigFile { get { return "Legion/LegionWarWeeklyBonusConfig"; } }
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class LegionWarWeeklyBonusConfig: RankBonusConfig
	{
		/// <summary>
		/// m_Group, m_Max and m_Min back the overridden Group, Max and Min properties, so base-type
		/// code that reads them also goes through this class's lazy Initialize.
		/// </summary>
		protected int m_Group;
		protected int m_Max;
		protected int m_Min;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_BonusId4;
		protected int m_BonusNum4;
		protected int m_BonusId5;
		protected int m_BonusNum5;

		/// <summary>
		/// Group 排名组
		/// </summary>
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		
		/// <summary>
		/// Max 
		/// </summary>
		public override int Max { get { Initialize(); return m_Max; } protected set { m_Max = value; } }
		
		/// <summary>
		/// Min 
		/// </summary>
		public override int Min { get { Initialize(); return m_Min; } protected set { m_Min = value; } }
		
		/// <summary>
		/// 道具1
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		
		/// <summary>
		/// 道具1数量
		/// </summary>
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		/// <summary>
		/// 道具2
		/// </summary>
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		
		/// <summary>
		/// 道具2数量
		/// </summary>
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		
		/// <summary>
		/// 道具3
		/// </summary>
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		
		/// <summary>
		/// 道具3数量
		/// </summary>
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		/// <summary>
		/// 道具4
		/// </summary>
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; } }
		
		/// <summary>
		/// 道具4数量
		/// </summary>
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; } }
		
		/// <summary>
		/// 道具5
		/// </summary>
		public int BonusId5 { get { Initialize(); return m_BonusId5; } protected set { m_BonusId5 = value; } }
		
		/// <summary>
		/// 道具5数量
		/// </summary>
		public int BonusNum5 { get { Initialize(); return m_BonusNum5; } protected set { m_BonusNum5 = value; } }
		
		
		public LegionWarWeeklyBonusConfig()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// Returns false if the row was already loaded; otherwise it reads all thirteen columns and
		/// returns base.Initialize().
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			// QueryInt is the only reader used, so every column, Max and Min included, is an int;
			// the literal key strings, not the property names, select the column.
			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");
			
			return base.Initialize();
		}
	}
}
