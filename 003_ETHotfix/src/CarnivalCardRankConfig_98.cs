/*
 * Holds one row of a second ranking reward table with the same columns as CarnivalCardRankConfig:
 * Group, Max and Min override RankBonusConfig, and five bonus id/count pairs are added. Each
 * getter calls Initialize first. The first call loads every column through QueryInt and then
 * defers to the base Initialize; once m_Initialized is true, later calls return false without
 * touching the fields.
 */
namespace ETHotfix
{
	
	public class CarnivalCardRankConfig_98 : RankBonusConfig
	{
	
		#region 字段属性

				/// <summary>
				/// Protected fields let subclasses bypass the getters, and with them the lazy load.
				/// </summary>
				protected int m_Group;
		public override int Group
		{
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
		
		protected int m_Max;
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
		
		protected int m_Min;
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
		
		/// <summary>
		/// Bonus pairs are declared only on this class, so a caller needs this concrete type rather
		/// than RankBonusConfig to read them.
		/// </summary>
		protected int m_BonusId1;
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
		
		protected int m_BonusNum1;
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
		
		protected int m_BonusId2;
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
		
		protected int m_BonusNum2;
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
		
		protected int m_BonusId3;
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
		
		protected int m_BonusNum3;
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
		
		protected int m_BonusId4;
		public int BonusId4
		{
			get 
			{
				Initialize();
				return m_BonusId4; 
			}
			protected set 
			{
				m_BonusId4 = value; 
			}
		}
		
		protected int m_BonusNum4;
		public int BonusNum4
		{
			get 
			{
				Initialize();
				return m_BonusNum4; 
			}
			protected set 
			{
				m_BonusNum4 = value; 
			}
		}
		
		protected int m_BonusId5;
		public int BonusId5
		{
			get 
			{
				Initialize();
				return m_BonusId5; 
			}
			protected set 
			{
				m_BonusId5 = value; 
			}
		}
		
		protected int m_BonusNum5;
		public int BonusNum5
		{
			get 
			{
				Initialize();
				return m_BonusNum5; 
			}
			protected set 
			{
				m_BonusNum5 = value; 
			}
		}
		#endregion
		
		#region 方法

		public CarnivalCardRankConfig_98()
		{
		// The flag is fixed at construction, before any column is read.
		m_HasBonus = true;
		
		}

		public override bool Initialize()
		{
			// An already loaded row returns false here and keeps the values it has.
			if (m_Initialized)
			{
				return false;
			}
			
			// Columns are written through the setters, never the getters, because a getter would
			// call Initialize again. The key strings are matched against column names, so they
			// must change together with the data file, not with the property names.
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

			// Calls the base Initialize last, after all thirteen fields are filled.
			return base.Initialize();
		}
		#endregion
	}
}
