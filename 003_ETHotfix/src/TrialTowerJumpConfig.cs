/*
 * Holds one row with an IsSingle flag, a 64-bit Power value and an int Storey. All three are
 * loaded together by Initialize on the first property read.
 */
namespace ETHotfix
{
	public class TrialTowerJumpConfig: ETModel.IConfig
	{
		#region Property
		
		public bool IsSingle
		{
			get
			{
				Initialize();
				return m_IsSingle;
			}
			protected set
			{
				m_IsSingle = value;
			}
		}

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

		public int Storey
		{
			get
			{
				Initialize();
				return m_Storey;
			}
			protected set
			{
				m_Storey = value;
			}
		}

		#endregion
		
		protected bool m_IsSingle;
		protected long m_Power;
		protected int m_Storey;

		public TrialTowerJumpConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			IsSingle = QueryBoolean("IsSingle");
			// Power uses QueryLong, so values beyond the int range are kept intact.
			Power = QueryLong("Power");
			Storey = QueryInt("Storey");
			
			return base.Initialize();
		}
	}
}
