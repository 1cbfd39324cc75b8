/*
 * Holds one row of race draw weights, read lazily from its config data. Each public getter calls
 * Initialize first, which copies every column into the protected fields once and returns early on
 * later calls. The four int constants are the row ids that DrawRacePropConfigCategory picks
 * between: server or client, common or dimming. GetTotalProp adds the eight weight columns into
 * one total.
 */
using ETModel;

namespace ETHotfix
{
	public class DrawRacePropConfig: IConfig
	{
		/// <summary>
		/// Row ids 1 and 2 are read by GetConfig, and ids 11 and 12 by GetClientConfig.
		/// </summary>
		public const int Common = 1;
		public const int Dimming = 2;
		public const int ClientCommon = 11;
		public const int ClientDimming = 12;
		protected int m_OrangeHeroProp;
		protected int m_SSOrangeHeroProp;
		protected int m_SSSOrangeHeroProp;
		protected int m_OrangeChipProp;
		protected int m_OrangeChipCount;
		protected int m_PurpleHeroProp;
		protected int m_PurpleChipProp;
		protected int m_PurpleChipCount;
		protected int m_DimmingProp;
		protected int m_QualityItemProp;
		protected int m_DynamicTimes;
		protected int m_GuardTimes;
		protected int[] m_GuardProp;
		
		/// <summary>
		/// Sums only the eight weight columns; OrangeChipCount, PurpleChipCount, DynamicTimes,
		/// GuardTimes and GuardProp are left out. Example: weights 100, 20, 5, 200, 300, 300, 50
		/// and 25 give 1000. Each getter it reads triggers Initialize, so it also works on a row
		/// that is not loaded yet.
		/// </summary>
		public int GetTotalProp()
		{
			return OrangeHeroProp + OrangeChipProp + SSSOrangeHeroProp + SSOrangeHeroProp + PurpleHeroProp + PurpleChipProp + DimmingProp + QualityItemProp;
		}

		public int OrangeHeroProp
		{
			get
			{
				Initialize();
				return m_OrangeHeroProp;
			}
			// The setters write the field directly without calling Initialize, which is why
			// Initialize can use them without recursing.
			protected set => m_OrangeHeroProp = value;
		}

		public int SSOrangeHeroProp
		{
			get
			{
				Initialize();
				return m_SSOrangeHeroProp;
			}
			protected set => m_SSOrangeHeroProp = value;
		}

		public int SSSOrangeHeroProp
		{
			get
			{
				Initialize();
				return m_SSSOrangeHeroProp;
			}
			protected set => m_SSSOrangeHeroProp = value;
		}

		public int OrangeChipProp
		{
			get
			{
				Initialize();
				return m_OrangeChipProp;
			}
			protected set => m_OrangeChipProp = value;
		}

		public int OrangeChipCount
		{
			get
			{
				Initialize();
				return m_OrangeChipCount;
			}
			protected set => m_OrangeChipCount = value;
		}

		public int PurpleHeroProp
		{
			get
			{
				Initialize();
				return m_PurpleHeroProp;
			}
			protected set => m_PurpleHeroProp = value;
		}

		public int PurpleChipProp
		{
			get
			{
				Initialize();
				return m_PurpleChipProp;
			}
			protected set => m_PurpleChipProp = value;
		}

		public int PurpleChipCount
		{
			get
			{
				Initialize();
				return m_PurpleChipCount;
			}
			protected set => m_PurpleChipCount = value;
		}

		public int DimmingProp
		{
			get
			{
				Initialize();
				return m_DimmingProp;
			}
			protected set => m_DimmingProp = value;
		}

		public int QualityItemProp
		{
			get
			{
				Initialize();
				return m_QualityItemProp;
			}
			protected set => m_QualityItemProp = value;
		}

		public int DynamicTimes
		{
			get
			{
				Initialize();
				return m_DynamicTimes;
			}
			protected set => m_DynamicTimes = value;
		}

		public int GuardTimes
		{
			get
			{
				Initialize();
				return m_GuardTimes;
			}
			protected set => m_GuardTimes = value;
		}

		public int[] GuardProp
		{
			get
			{
				Initialize();
				return m_GuardProp;
			}
			protected set => m_GuardProp = value;
		}

		public DrawRacePropConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false without reloading once m_Initialized is set. Otherwise it fills every
		/// field from the column of the same name and returns what the base Initialize returns.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) return false;
			
			OrangeHeroProp = QueryInt("OrangeHeroProp");
			SSOrangeHeroProp = QueryInt("SSOrangeHeroProp");
			SSSOrangeHeroProp = QueryInt("SSSOrangeHeroProp");
			OrangeChipProp = QueryInt("OrangeChipProp");
			OrangeChipCount = QueryInt("OrangeChipCount");
			PurpleHeroProp = QueryInt("PurpleHeroProp");
			PurpleChipProp = QueryInt("PurpleChipProp");
			PurpleChipCount = QueryInt("PurpleChipCount");
			DimmingProp = QueryInt("DimmingProp");
			QualityItemProp = QueryInt("QualityItemProp");
			DynamicTimes = QueryInt("DynamicTimes");
			GuardTimes = QueryInt("GuardTimes");
			// GuardProp is read as an int array, unlike the other columns.
			GuardProp = QueryIntArrayS("GuardProp");
			
			return base.Initialize();
		}
	}
}
