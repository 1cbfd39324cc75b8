/*
 * Loads the Unit/UnitBagConfig table into UnitBagConfig rows, each with two int columns, Upper and
 * Diamond. Both are read on the first property access, and the category is published through the
 * static Instance after EndInit.
 */
namespace ETHotfix
{
	[ETModel.Config]
	public class UnitBagConfigCategory: ETModel.ACategory<UnitBagConfig>
	{
		public static UnitBagConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(UnitBagConfig); }
		}

		public override string ConfigFile
		{
			get { return "Unit/UnitBagConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class UnitBagConfig: ETModel.IConfig
	{
		#region Property
		
		public int Upper
		{
			get
			{
				Initialize();
				return m_Upper;
			}
			protected set
			{
				m_Upper = value;
			}
		}

		public int Diamond
		{
			get
			{
				Initialize();
				return m_Diamond;
			}
			protected set
			{
				m_Diamond = value;
			}
		}

		#endregion
		
		protected int m_Upper;
		protected int m_Diamond;

		public UnitBagConfig()
		{
			// m_HasBonus is false because no bonus columns exist on this row.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Reading Diamond first on a fresh row also fills Upper, because Initialize reads both
			// columns in one call.
			Upper = QueryInt("Upper");
			Diamond = QueryInt("Diamond");
			
			return base.Initialize();
		}
	}
}
