/*
 * Declares the holy vault rank reward table. The category derives from RankBonusConfigCategory,
 * names the row type and file, and publishes itself as Instance after base.EndInit. Each row
 * overrides Max and Min from RankBonusConfig, so base rank code can read them, and adds three
 * reward slots of item type, id and count. All eleven columns are read the first time any getter
 * calls Initialize().
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HolyVaultRankBonusConfigCategory : RankBonusConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs.
		/// </summary>
		public static HolyVaultRankBonusConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HolyVaultRankBonusConfig); } }
		public override string ConfigFile { get { return "HolyVaultRankBonusConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}

	public class HolyVaultRankBonusConfig : RankBonusConfig
	{
				protected int m_Max;
		protected int m_Min;
		/// <summary>
		/// Each slot N is a triple of BonusTypeN, BonusIdN and BonusNumN; the type is held as an
		/// ItemType enum value rather than an int.
		/// </summary>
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
		/// Overrides RankBonusConfig.Max, so code working through the base type reads this row's
		/// value.
		/// </summary>
		public override int Max
		{
				get
				{
						Initialize();
						return m_Max;
				}
				protected set
				{
						m_Max = value;
				}
		}
		public override int Min
		{
				get
				{
						Initialize();
						return m_Min;
				}
				protected set
				{
						m_Min = value;
				}
		}
		public ItemType BonusType1
		{
				get
				{
						Initialize();
						return m_BonusType1;
				}
				protected set
				{
						m_BonusType1 = value;
				}
		}
		public int BonusId1
		{
				get
				{
						Initialize();
						return m_BonusId1;
				}
				protected set
				{
						m_BonusId1 = value;
				}
		}
		public int BonusNum1
		{
				get
				{
						Initialize();
						return m_BonusNum1;
				}
				protected set
				{
						m_BonusNum1 = value;
				}
		}
		public ItemType BonusType2
		{
				get
				{
						Initialize();
						return m_BonusType2;
				}
				protected set
				{
						m_BonusType2 = value;
				}
		}
		public int BonusId2
		{
				get
				{
						Initialize();
						return m_BonusId2;
				}
				protected set
				{
						m_BonusId2 = value;
				}
		}
		public int BonusNum2
		{
				get
				{
						Initialize();
						return m_BonusNum2;
				}
				protected set
				{
						m_BonusNum2 = value;
				}
		}
		public ItemType BonusType3
		{
				get
				{
						Initialize();
						return m_BonusType3;
				}
				protected set
				{
						m_BonusType3 = value;
				}
		}
		public int BonusId3
		{
				get
				{
						Initialize();
						return m_BonusId3;
				}
				protected set
				{
						m_BonusId3 = value;
				}
		}
		public int BonusNum3
		{
				get
				{
						Initialize();
						return m_BonusNum3;
				}
				protected set
				{
						m_BonusNum3 = value;
				}
		}

		public HolyVaultRankBonusConfig()
		{
			// True: the row carries reward slots.
			m_HasBonus = true;
		}
		public override bool Initialize()
		{
				// Repeat calls return false here.
				if (m_Initialized)
				{
						return false;
				}
				Max = QueryInt("Max");
		Min = QueryInt("Min");
		// Type columns go through QueryEnum<ItemType>; id and count columns go through QueryInt.
		BonusType1 = QueryEnum<ItemType>("BonusType1");
		BonusId1 = QueryInt("BonusId1");
		BonusNum1 = QueryInt("BonusNum1");
		BonusType2 = QueryEnum<ItemType>("BonusType2");
		BonusId2 = QueryInt("BonusId2");
		BonusNum2 = QueryInt("BonusNum2");
		BonusType3 = QueryEnum<ItemType>("BonusType3");
		BonusId3 = QueryInt("BonusId3");
		BonusNum3 = QueryInt("BonusNum3");

				// The first load returns whatever the base Initialize returns.
				return base.Initialize();
		}
		
	}
}
