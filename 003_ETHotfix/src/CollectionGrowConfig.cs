using NLog;

namespace ETHotfix
{
	public class CollectionGrowConfig : ETModel.IConfig
	{
		protected int m_ComposeChip;
		protected int m_MaxStar;
		/// <summary>
		/// Condition_1 through Condition_10 are ten separate fields, each read from its own column.
		/// Adding an eleventh needs a field, a property and a QueryInt line in Initialize.
		/// </summary>
		protected int m_Condition_1;
		protected int m_Condition_2;
		protected int m_Condition_3;
		protected int m_Condition_4;
		protected int m_Condition_5;
		protected int m_Condition_6;
		protected int m_Condition_7;
		protected int m_Condition_8;
		protected int m_Condition_9;
		protected int m_Condition_10;
		protected int m_AddCollect;
		protected int m_StarCollect;
		
		public int ComposeChip
		{
			get
			{
				Initialize();
				return m_ComposeChip;
			}
			protected set
			{
				m_ComposeChip = value;
			}
		}
		
		public int MaxStar
		{
			get
			{
				Initialize();
				return m_MaxStar;
			}
			protected set
			{
				m_MaxStar = value;
			}
		}
		
		public int Condition_1
		{
			get
			{
				Initialize();
				return m_Condition_1;
			}
			protected set
			{
				m_Condition_1 = value;
			}
		}
		
		public int Condition_2
		{
			get
			{
				Initialize();
				return m_Condition_2;
			}
			protected set
			{
				m_Condition_2 = value;
			}
		}
		
		public int Condition_3
		{
			get
			{
				Initialize();
				return m_Condition_3;
			}
			protected set
			{
				m_Condition_3 = value;
			}
		}
		
		public int Condition_4
		{
			get
			{
				Initialize();
				return m_Condition_4;
			}
			protected set
			{
				m_Condition_4 = value;
			}
		}
		
		public int Condition_5
		{
			get
			{
				Initialize();
				return m_Condition_5;
			}
			protected set
			{
				m_Condition_5 = value;
			}
		}
		
		public int Condition_6
		{
			get
			{
				Initialize();
				return m_Condition_6;
			}
			protected set
			{
				m_Condition_6 = value;
			}
		}
		
		public int Condition_7
		{
			get
			{
				Initialize();
				return m_Condition_7;
			}
			protected set
			{
				m_Condition_7 = value;
			}
		}
		
		public int Condition_8
		{
			get
			{
				Initialize();
				return m_Condition_8;
			}
			protected set
			{
				m_Condition_8 = value;
			}
		}
		
		public int Condition_9
		{
			get
			{
				Initialize();
				return m_Condition_9;
			}
			protected set
			{
				m_Condition_9 = value;
			}
		}
		
		public int Condition_10
		{
			get
			{
				Initialize();
				return m_Condition_10;
			}
			protected set
			{
				m_Condition_10 = value;
			}
		}
		
		public int AddCollect
		{
			get
			{
				Initialize();
				return m_AddCollect;
			}
			protected set
			{
				m_AddCollect = value;
			}
		}
		
		public int StarCollect
		{
			get
			{
				Initialize();
				return m_StarCollect;
			}
			protected set
			{
				m_StarCollect = value;
			}
		}
		

		public CollectionGrowConfig()
		{
			m_HasBonus = false;
		}
	
		public override bool Initialize()
	    {
	        // A second call returns false and skips the queries, so fields already loaded are not
	        // read again.
	        if (m_Initialized)
	        {
	            return false;
	        }

			// ComposeChip and MaxStar are read first. If any QueryInt call throws, the fields
			// after it keep their default of zero and base.Initialize is not reached.
			ComposeChip = QueryInt("ComposeChip");
			MaxStar = QueryInt("MaxStar");
			Condition_1 = QueryInt("Condition_1");
			Condition_2 = QueryInt("Condition_2");
			Condition_3 = QueryInt("Condition_3");
			Condition_4 = QueryInt("Condition_4");
			Condition_5 = QueryInt("Condition_5");
			Condition_6 = QueryInt("Condition_6");
			Condition_7 = QueryInt("Condition_7");
			Condition_8 = QueryInt("Condition_8");
			Condition_9 = QueryInt("Condition_9");
			Condition_10 = QueryInt("Condition_10");
			AddCollect = QueryInt("AddCollect");
			StarCollect = QueryInt("StarCollect");
            // The base Initialize runs after all fourteen columns are stored, and its return value
            // becomes this method's result.
            return base.Initialize();
	    }

	}
}
