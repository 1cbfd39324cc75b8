/*
 * Holds one row of the trial node table, read lazily. Each public getter calls Initialize before
 * returning its field, and the first such call fills every field from the row's columns through
 * the inherited Query helpers. StoreyArr packs two numbers into one value: TrialNodeConfigCategory
 * takes the storey as StoreyArr / 100 and the arrangement as StoreyArr % 100. The per-win weight
 * arrays and the single weights feed the category's difficulty lookup.
 */
namespace ETHotfix
{
    using ETModel;

    /// <summary>
    /// C类配置表：Hotfix层
    /// </summary>
    public class TrialNodeConfig: IConfig
    {
				protected int m_StoreyArr;
				protected int[] m_Events;
				protected int[] m_Indexs;
				protected float m_OrdinaryWeight;
				protected float m_EliteWeight;
				protected float[] m_OrdinaryWeights;
				protected float[] m_EliteWeights;

		public int StoreyArr
		{
			get
			{
				this.Initialize();
				return m_StoreyArr;
			}
			protected set
			{
				m_StoreyArr = value;
			}
		}

		public int[] Events
		{
			get
			{
				this.Initialize();
				return m_Events;
			}
			protected set
			{
				m_Events = value;
			}
		}

		public int[] Indexs
		{
			get
			{
				this.Initialize();
				return m_Indexs;
			}
			protected set
			{
				m_Indexs = value;
			}
		}

		public float OrdinaryWeight
		{
			get
			{
				this.Initialize();
				return m_OrdinaryWeight;
			}
			protected set
			{
				m_OrdinaryWeight = value;
			}
		}

		public float EliteWeight
		{
			get
			{
				this.Initialize();
				return m_EliteWeight;
			}
			protected set
			{
				m_EliteWeight = value;
			}
		}

		public float[] OrdinaryWeights
		{
			get
			{
				this.Initialize();
				return m_OrdinaryWeights;
			}
			protected set
			{
				m_OrdinaryWeights = value;
			}
		}

		public float[] EliteWeights
		{
			get
			{
				this.Initialize();
				return m_EliteWeights;
			}
			protected set
			{
				m_EliteWeights = value;
			}
		}

		/// <summary>
		/// Sets the inherited bonus flag to false for this table. The secret-shop and reward tables
		/// set it to true.
		/// </summary>
		public TrialNodeConfig()
		{
			this.m_HasBonus = false;
		}

		/// <summary>
		/// Returns false as soon as m_Initialized is set, so later getter calls skip the reads. The
		/// result of the base call is passed back unchanged. The reads assign through the protected
		/// setters, not the getters, because a getter would call Initialize again.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
					// Events, Indexs and the two weight arrays are read with the array query. The
					// category treats a null or empty Indexs as "no arrangement entry" for the
					// row.
					StoreyArr = QueryInt("StoreyArr");
				Events = QueryIntArrayS("Events");
				Indexs = QueryIntArrayS("Indexs");
				OrdinaryWeight = QueryFloat("OrdinaryWeight");
				EliteWeight = QueryFloat("EliteWeight");
				OrdinaryWeights = QueryFloatArrayS("OrdinaryWeights");
				EliteWeights = QueryFloatArrayS("EliteWeights");
			return base.Initialize();
		}
    }
}
