/*
 * Holds one row of a legion boss display table: a unit type, a bullet name, a float array for an
 * arrow offset, an attack speed and a life value. Each getter calls Initialize, so the first read
 * loads all five columns, and later calls return false at the m_Initialized guard.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class LegionBossDisplayConfig: IConfig
	{
		/// <summary>
		/// LegionBossDisplayConfigCategory casts Type to LegionBossShowUnitType to sort rows into
		/// boss, castle and turret.
		/// </summary>
		protected Int32 m_Type;
		protected String m_Bullet;
		protected Single[] m_ArrowOffset;
		protected Single m_AtkSpeed;
		protected Int32 m_Life;

		public Int32 Type
		{
			get
			{
				this.Initialize();
				return this.m_Type;
			}
			protected set
			{
				this.m_Type = value;
			}
		}
		public String Bullet
		{
			get
			{
				this.Initialize();
				return this.m_Bullet;
			}
			protected set
			{
				this.m_Bullet = value;
			}
		}
		public Single[] ArrowOffset
		{
			get
			{
				this.Initialize();
				return this.m_ArrowOffset;
			}
			protected set
			{
				this.m_ArrowOffset = value;
			}
		}
		public Single AtkSpeed
		{
			get
			{
				this.Initialize();
				return this.m_AtkSpeed;
			}
			protected set
			{
				this.m_AtkSpeed = value;
			}
		}
		public Int32 Life
		{
			get
			{
				this.Initialize();
				return this.m_Life;
			}
			protected set
			{
				this.m_Life = value;
			}
		}
		public LegionBossDisplayConfig()
		{
			this.m_HasBonus = false;
		}
		public override Boolean Initialize()
		{
			if (this.m_Initialized)
				return false;

			Type = this.QueryInt("Type");
			Bullet = this.QueryString("Bullet");
			// ArrowOffset and AtkSpeed are the float columns, read with QueryFloatArrayS and
			// QueryFloat.
			ArrowOffset = this.QueryFloatArrayS("ArrowOffset");
			AtkSpeed = this.QueryFloat("AtkSpeed");
			Life = this.QueryInt("Life");

			return base.Initialize();
		}
	}
}
