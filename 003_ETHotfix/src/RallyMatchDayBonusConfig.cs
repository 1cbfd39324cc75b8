/*
 * Describes a daily rank-bonus row: Group, Max and Min override RankBonusConfig, followed by
 * reward slots. Slots 1 and 2 carry an ItemType read with QueryEnum<ItemType> plus an id and a
 * count, while slot 3 has only BonusId3 and BonusNum3. A getter call runs Initialize, which
 * returns false if m_Initialized is set and otherwise reads all eleven columns before returning
 * base.Initialize. Setters only store the value, and the constructor sets m_HasBonus to true.
 */
using ETModel;


namespace ETHotfix
{
	public class RallyMatchDayBonusConfig : RankBonusConfig 
	{
		protected int m_Group;
		protected int m_Max;
		protected int m_Min;
		protected ItemType m_BonusType1;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected ItemType m_BonusType2;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		/// <summary>
		/// Slot 3 has no BonusType3 field. Code that reads a type for every slot must therefore
		/// treat this slot differently from RallyMatchBonusConfig, whose third slot does carry a
		/// type.
		/// </summary>
		protected int m_BonusId3;
		protected int m_BonusNum3;
		public override int Group{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}
		public override int Max{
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
		public override int Min{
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
		public ItemType BonusType1{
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
		public int BonusId1{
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
		public int BonusNum1{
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
		public ItemType BonusType2{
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
		public int BonusId2{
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
		public int BonusNum2{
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
		public int BonusId3{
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
		public int BonusNum3{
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

		public RallyMatchDayBonusConfig()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if(m_Initialized)
				return false;
			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}
	}

}
