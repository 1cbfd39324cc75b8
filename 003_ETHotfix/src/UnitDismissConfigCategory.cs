/*
 * Loads the Unit/UnitDismissConfig table into rows of three int columns: DismissCoin, HeroDust and
 * UnitExp. All three are filled together the first time any getter calls Initialize. The category
 * is available through the static Instance once EndInit completes.
 */
namespace ETHotfix
{
	[ETModel.Config]
	public class UnitDismissConfigCategory: ETModel.ACategory<UnitDismissConfig>
	{
		public static UnitDismissConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(UnitDismissConfig); }
		}

		public override string ConfigFile
		{
			get { return "Unit/UnitDismissConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class UnitDismissConfig: ETModel.IConfig
	{
		#region Property
		
		/// <summary>
		/// Like every property here, the getter runs Initialize before returning its field.
		/// </summary>
		public int DismissCoin
		{
			get
			{
				Initialize();
				return m_DismissCoin;
			}
			protected set
			{
				m_DismissCoin = value;
			}
		}

		public int HeroDust
		{
			get
			{
				Initialize();
				return m_HeroDust;
			}
			protected set
			{
				m_HeroDust = value;
			}
		}

		public int UnitExp
		{
			get
			{
				Initialize();
				return m_UnitExp;
			}
			protected set
			{
				m_UnitExp = value;
			}
		}

		#endregion
		
		protected int m_DismissCoin;
		protected int m_HeroDust;
		protected int m_UnitExp;

		public UnitDismissConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// The three columns are queried in one pass, so later reads return stored values as
			// long as m_Initialized stays set.
			DismissCoin = QueryInt("DismissCoin");
			HeroDust = QueryInt("HeroDust");
			UnitExp = QueryInt("UnitExp");
			
			return base.Initialize();
		}
	}
}
