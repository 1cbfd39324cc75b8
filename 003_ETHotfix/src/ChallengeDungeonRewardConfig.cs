/*
 * Registers the challenge-dungeon reward table and defines its rows. Each row carries three bonus
 * slots, each made of an ItemType, an id and a count, plus a Fix64 array from the Rewards column.
 * The category reports the row type and file name, and sets the static Instance once base.EndInit
 * returns. Rows read every column by name on the first getter call through Initialize, which then
 * defers to base.Initialize.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ChallengeDungeonRewardConfigCategory : ACategory<ChallengeDungeonRewardConfig>
	{
		/// <summary>
		/// Stays null until EndInit has run on a category instance.
		/// </summary>
		public static ChallengeDungeonRewardConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof (ChallengeDungeonRewardConfig);} }

		public override string ConfigFile { get { return "ChallengeDungeonRewardConfig";} }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ChallengeDungeonRewardConfig : IConfig
	{
		protected ItemType m_BonusType1;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected ItemType m_BonusType2;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected ItemType m_BonusType3;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		/// <summary>
		/// Read by QueryFix64ArrayS, the same helper the debuff table uses for its Values.
		/// </summary>
		protected Fix64[] m_Rewards;

		public ItemType BonusType1 { get { Initialize(); return m_BonusType1; } protected set { m_BonusType1 = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public ItemType BonusType2 { get { Initialize(); return m_BonusType2; } protected set { m_BonusType2 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public ItemType BonusType3 { get { Initialize(); return m_BonusType3; } protected set { m_BonusType3 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		public Fix64[] Rewards { get { Initialize(); return m_Rewards; } protected set { m_Rewards = value; } }

		public ChallengeDungeonRewardConfig()
		{
			// True because each row has typed bonus slots.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Bonus types are parsed as ItemType through QueryEnum, unlike the ChainGift tables,
			// whose bonus slots hold only ids and counts.
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusType3 = QueryEnum<ItemType>("BonusType3");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			Rewards = QueryFix64ArrayS("Rewards");
			
			return base.Initialize();
		}
	}
}
