/*
 * Loads the TrialLineupConfig table into rows of five int columns: StoreyArr and four role counts
 * named Summoner, Mage, Archer and Guardian. Every getter triggers Initialize, which reads all
 * five columns together the first time. The static Instance is published when the category
 * finishes EndInit.
 */
namespace ETHotfix
{
	[ETModel.Config]
	public class TrialLineupConfigCategory: ETModel.ACategory<TrialLineupConfig>
	{
		public static TrialLineupConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(TrialLineupConfig); }
		}

		public override string ConfigFile
		{
			get { return "TrialLineupConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class TrialLineupConfig: ETModel.IConfig
	{
		#region Property
		
		/// <summary>
		/// Despite its name, StoreyArr is a single int read with QueryInt, not an array.
		/// </summary>
		public int StoreyArr
		{
			get
			{
				Initialize();
				return m_StoreyArr;
			}
			protected set
			{
				m_StoreyArr = value;
			}
		}

		public int Summoner
		{
			get
			{
				Initialize();
				return m_Summoner;
			}
			protected set
			{
				m_Summoner = value;
			}
		}

		public int Mage
		{
			get
			{
				Initialize();
				return m_Mage;
			}
			protected set
			{
				m_Mage = value;
			}
		}

		public int Archer
		{
			get
			{
				Initialize();
				return m_Archer;
			}
			protected set
			{
				m_Archer = value;
			}
		}

		public int Guardian
		{
			get
			{
				Initialize();
				return m_Guardian;
			}
			protected set
			{
				m_Guardian = value;
			}
		}

		#endregion
		
		protected int m_StoreyArr;
		protected int m_Summoner;
		protected int m_Mage;
		protected int m_Archer;
		protected int m_Guardian;

		public TrialLineupConfig()
		{
			// m_HasBonus is false because this row carries no bonus columns.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// The five columns are read together, so the first access to any one of them, for
			// example Mage, also fills the other four.
			StoreyArr = QueryInt("StoreyArr");
			Summoner = QueryInt("Summoner");
			Mage = QueryInt("Mage");
			Archer = QueryInt("Archer");
			Guardian = QueryInt("Guardian");
			
			return base.Initialize();
		}
	}
}
