/*
 * Holds one restraint row: a race and the race it restrains, both read as UnitRace enum values the
 * first time either property is read.
 */
using ETModel;

namespace ETHotfix
{
	public class UnitRestrainConfig : IConfig
	{
		protected UnitRace m_Race;
		protected UnitRace m_Restrain;

		public UnitRestrainConfig()
		{
			m_HasBonus = false;
		}

		#region public

		public UnitRace Race
		{
			get
			{
				Initialize();
				return this.m_Race;
			}
			protected set { this.m_Race = value; }
		}

		public UnitRace Restrain
		{
			get
			{
				Initialize();
				return this.m_Restrain;
			}
			protected set { this.m_Restrain = value; }
		}

		/// <summary>
		/// Returns false when already loaded; otherwise both columns are filled in one pass.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;


			this.Race = QueryEnum<UnitRace>("Race");
			this.Restrain = QueryEnum<UnitRace>("Restrain");
			return base.Initialize();
		}
		#endregion
	}
}
