/*
 * Holds one race bonus row: a Type that selects its group, the unit count Need that triggers it,
 * and two attribute names, each with an integer value. Each getter calls Initialize, which loads
 * all six columns through the base query helpers.
 */
using ETModel;

namespace ETHotfix
{
	public class UnitRaceBonusConfig : IConfig
	{
		protected int m_Type;
		protected int m_Need;
		protected string m_AttrType1;
		protected int m_Value1;
		protected string m_AttrType2;
		protected int m_Value2;

		public UnitRaceBonusConfig()
		{
			m_HasBonus = false;
		}

		#region public

		public int Type
		{
			get
			{
				Initialize();
				return this.m_Type;
			}
			protected set { this.m_Type = value; }
		}

		public int Need
		{
			get
			{
				Initialize();
				return this.m_Need;
			}
			protected set { this.m_Need = value; }
		}

		public string AttrType1
		{
			get
			{
				Initialize();
				return this.m_AttrType1;
			}
			protected set { this.m_AttrType1 = value; }
		}

		public int Value1
		{
			get
			{
				Initialize();
				return this.m_Value1;
			}
			protected set { this.m_Value1 = value; }
		}

		public string AttrType2
		{
			get
			{
				Initialize();
				return this.m_AttrType2;
			}
			protected set { this.m_AttrType2 = value; }
		}

		public int Value2
		{
			get
			{
				Initialize();
				return this.m_Value2;
			}
			protected set { this.m_Value2 = value; }
		}

		/// <summary>
		/// Returns false without reading anything when m_Initialized is already set. The protected
		/// setters do not call Initialize, so filling the fields cannot recurse.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;


			this.Type = QueryInt("Type");
			this.Need = QueryInt("Need");
			this.AttrType1 = QueryString("AttrType1");
			this.Value1 = QueryInt("Value1");
			this.AttrType2 = QueryString("AttrType2");
			this.Value2 = QueryInt("Value2");
			return base.Initialize();
		}
		#endregion
	}

	public class UnitResonanceLimitConfigCategory
	{

	}

	public class UnitResonateLimitConfig
	{
	}

}
