/*
 * Loads TowerPowerConfig rows from a table keyed "TowerPowerConfig" and exposes the category
 * through a static Instance. Each row holds one Power value, read on first access.
 */
namespace ETHotfix
{
	[ETModel.Config]
	public class TowerPowerConfigCategory: ETModel.ACategory<TowerPowerConfig>
	{
		public static TowerPowerConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(TowerPowerConfig); }
		}

		public override string ConfigFile
		{
			get { return "TowerPowerConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class TowerPowerConfig: ETModel.IConfig
	{
		#region Property
		
		public long Power
		{
			get
			{
				Initialize();
				return m_Power;
			}
			protected set
			{
				m_Power = value;
			}
		}

		#endregion
		
		protected long m_Power;

		public TowerPowerConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// QueryLong keeps the full 64-bit range, so Power can exceed the int limit that the
			// other columns in this document are bound by.
			Power = QueryLong("Power");
			
			return base.Initialize();
		}
	}
}
