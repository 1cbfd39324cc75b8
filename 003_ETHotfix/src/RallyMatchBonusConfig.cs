/*
 * Describes one rank-bonus row for a rally match. Group, Max and Min override RankBonusConfig
 * members, followed by three reward slots, each made of an ItemType, an id and a count. Reading
 * any property runs Initialize first, which exits with false if m_Initialized is set and otherwise
 * fills all twelve fields from their named columns before returning base.Initialize. Setters write
 * the field only, so the assignments inside Initialize do not loop back into it. The constructor
 * marks the row as carrying bonuses through m_HasBonus.
 */
using ETModel;


namespace ETHotfix
{
	public class RallyMatchBonusConfig : RankBonusConfig 
	{
		protected int m_Group;
		protected int m_Max;
		protected int m_Min;
		/// <summary>
		/// Each slot N keeps BonusTypeN, BonusIdN and BonusNumN side by side. The type is read with
		/// QueryEnum&lt;ItemType&gt;, while the id and count use QueryInt.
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
		public ItemType BonusType3{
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

		public RallyMatchBonusConfig()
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
			BonusType3 = QueryEnum<ItemType>("BonusType3");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}
	}

}
