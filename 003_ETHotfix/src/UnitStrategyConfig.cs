/*
 * Holds a UnitStrategyConfig entry: three text descriptions, three integer-array teams, eight
 * numbered Emblem/EmblemValue pairs, four numbered Throne/ThroneValue pairs and an Equips integer
 * array. Every getter calls Initialize first, so no field is returned until Initialize has run.
 * Initialize reads all thirty-one columns in one pass on the first access to any property. The
 * numbered pairs are separate properties rather than arrays, so code that walks them must name
 * each one, for example Emblem3 with EmblemValue3.
 */
namespace ETHotfix
{
	public class UnitStrategyConfig : ETModel.IConfig
	{
		/// <summary>
		/// Three free-text columns read with QueryString. They share their digits with Team1 to
		/// Team3, though nothing in this class links them.
		/// </summary>
		protected string m_TeamDesc1;
		protected string m_TeamDesc2;
		protected string m_TeamDesc3;
		/// <summary>
		/// The team arrays come from QueryIntArrayS. Nothing in this class checks their length or
		/// whether the result is null.
		/// </summary>
		protected int[] m_Team1;
		protected int[] m_Team2;
		protected int[] m_Team3;
		/// <summary>
		/// Each value field belongs to the emblem with the same digit, and Initialize reads the
		/// eight pairs id first, in digit order.
		/// </summary>
		protected int m_Emblem1;
		protected int m_EmblemValue1;
		protected int m_Emblem2;
		protected int m_EmblemValue2;
		protected int m_Emblem3;
		protected int m_EmblemValue3;
		protected int m_Emblem4;
		protected int m_EmblemValue4;
		protected int m_Emblem5;
		protected int m_EmblemValue5;
		protected int m_Emblem6;
		protected int m_EmblemValue6;
		protected int m_Emblem7;
		protected int m_EmblemValue7;
		protected int m_Emblem8;
		protected int m_EmblemValue8;
		/// <summary>
		/// The four throne pairs are laid out and read the same way as the emblem pairs.
		/// </summary>
		protected int m_Throne1;
		protected int m_ThroneValue1;
		protected int m_Throne2;
		protected int m_ThroneValue2;
		protected int m_Throne3;
		protected int m_ThroneValue3;
		protected int m_Throne4;
		protected int m_ThroneValue4;
		/// <summary>
		/// Read with QueryIntArrayS like the team arrays, and queried last.
		/// </summary>
		protected int[] m_Equips;

		public string TeamDesc1
		{
			get
			{
				Initialize();
				return m_TeamDesc1;
			}
			protected set
			{
				m_TeamDesc1 = value;
			}
		}
		public string TeamDesc2
		{
			get
			{
				Initialize();
				return m_TeamDesc2;
			}
			protected set
			{
				m_TeamDesc2 = value;
			}
		}
		public string TeamDesc3
		{
			get
			{
				Initialize();
				return m_TeamDesc3;
			}
			protected set
			{
				m_TeamDesc3 = value;
			}
		}
		/// <summary>
		/// The getter returns the array the field holds rather than a copy. A caller that writes
		/// into it changes this entry for every later reader.
		/// </summary>
		public int[] Team1
		{
			get
			{
				Initialize();
				return m_Team1;
			}
			protected set
			{
				m_Team1 = value;
			}
		}
		public int[] Team2
		{
			get
			{
				Initialize();
				return m_Team2;
			}
			protected set
			{
				m_Team2 = value;
			}
		}
		public int[] Team3
		{
			get
			{
				Initialize();
				return m_Team3;
			}
			protected set
			{
				m_Team3 = value;
			}
		}
		public int Emblem1
		{
			get
			{
				Initialize();
				return m_Emblem1;
			}
			protected set
			{
				m_Emblem1 = value;
			}
		}
		public int EmblemValue1
		{
			get
			{
				Initialize();
				return m_EmblemValue1;
			}
			protected set
			{
				m_EmblemValue1 = value;
			}
		}
		public int Emblem2
		{
			get
			{
				Initialize();
				return m_Emblem2;
			}
			protected set
			{
				m_Emblem2 = value;
			}
		}
		public int EmblemValue2
		{
			get
			{
				Initialize();
				return m_EmblemValue2;
			}
			protected set
			{
				m_EmblemValue2 = value;
			}
		}
		public int Emblem3
		{
			get
			{
				Initialize();
				return m_Emblem3;
			}
			protected set
			{
				m_Emblem3 = value;
			}
		}
		public int EmblemValue3
		{
			get
			{
				Initialize();
				return m_EmblemValue3;
			}
			protected set
			{
				m_EmblemValue3 = value;
			}
		}
		public int Emblem4
		{
			get
			{
				Initialize();
				return m_Emblem4;
			}
			protected set
			{
				m_Emblem4 = value;
			}
		}
		public int EmblemValue4
		{
			get
			{
				Initialize();
				return m_EmblemValue4;
			}
			protected set
			{
				m_EmblemValue4 = value;
			}
		}
		public int Emblem5
		{
			get
			{
				Initialize();
				return m_Emblem5;
			}
			protected set
			{
				m_Emblem5 = value;
			}
		}
		public int EmblemValue5
		{
			get
			{
				Initialize();
				return m_EmblemValue5;
			}
			protected set
			{
				m_EmblemValue5 = value;
			}
		}
		public int Emblem6
		{
			get
			{
				Initialize();
				return m_Emblem6;
			}
			protected set
			{
				m_Emblem6 = value;
			}
		}
		public int EmblemValue6
		{
			get
			{
				Initialize();
				return m_EmblemValue6;
			}
			protected set
			{
				m_EmblemValue6 = value;
			}
		}
		public int Emblem7
		{
			get
			{
				Initialize();
				return m_Emblem7;
			}
			protected set
			{
				m_Emblem7 = value;
			}
		}
		public int EmblemValue7
		{
			get
			{
				Initialize();
				return m_EmblemValue7;
			}
			protected set
			{
				m_EmblemValue7 = value;
			}
		}
		public int Emblem8
		{
			get
			{
				Initialize();
				return m_Emblem8;
			}
			protected set
			{
				m_Emblem8 = value;
			}
		}
		public int EmblemValue8
		{
			get
			{
				Initialize();
				return m_EmblemValue8;
			}
			protected set
			{
				m_EmblemValue8 = value;
			}
		}
		public int Throne1
		{
			get
			{
				Initialize();
				return m_Throne1;
			}
			protected set
			{
				m_Throne1 = value;
			}
		}
		public int ThroneValue1
		{
			get
			{
				Initialize();
				return m_ThroneValue1;
			}
			protected set
			{
				m_ThroneValue1 = value;
			}
		}
		public int Throne2
		{
			get
			{
				Initialize();
				return m_Throne2;
			}
			protected set
			{
				m_Throne2 = value;
			}
		}
		public int ThroneValue2
		{
			get
			{
				Initialize();
				return m_ThroneValue2;
			}
			protected set
			{
				m_ThroneValue2 = value;
			}
		}
		public int Throne3
		{
			get
			{
				Initialize();
				return m_Throne3;
			}
			protected set
			{
				m_Throne3 = value;
			}
		}
		public int ThroneValue3
		{
			get
			{
				Initialize();
				return m_ThroneValue3;
			}
			protected set
			{
				m_ThroneValue3 = value;
			}
		}
		public int Throne4
		{
			get
			{
				Initialize();
				return m_Throne4;
			}
			protected set
			{
				m_Throne4 = value;
			}
		}
		public int ThroneValue4
		{
			get
			{
				Initialize();
				return m_ThroneValue4;
			}
			protected set
			{
				m_ThroneValue4 = value;
			}
		}
		/// <summary>
		/// The same sharing applies here as for the team arrays.
		/// </summary>
		public int[] Equips
		{
			get
			{
				Initialize();
				return m_Equips;
			}
			protected set
			{
				m_Equips = value;
			}
		}

		/// <summary>
		/// Only sets m_HasBonus to false. No column is read until the first getter call.
		/// </summary>
		public UnitStrategyConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false without reading again once m_Initialized is set. The first call queries
		/// every column with the method for its type, then returns the result of base.Initialize.
		/// Because the assignments go through setters that never call Initialize, filling the
		/// fields cannot re-enter this method.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized)
			{
				return false;
			}

			// The column names are literal strings. A column renamed in the table must be renamed
			// here too, because the property names play no part in the lookup.
			TeamDesc1 = QueryString("TeamDesc1");
			TeamDesc2 = QueryString("TeamDesc2");
			TeamDesc3 = QueryString("TeamDesc3");
			Team1 = QueryIntArrayS("Team1");
			Team2 = QueryIntArrayS("Team2");
			Team3 = QueryIntArrayS("Team3");
			// Each emblem id is followed by its value, so Emblem3 and EmblemValue3 are filled from
			// the columns of those same names.
			Emblem1 = QueryInt("Emblem1");
			EmblemValue1 = QueryInt("EmblemValue1");
			Emblem2 = QueryInt("Emblem2");
			EmblemValue2 = QueryInt("EmblemValue2");
			Emblem3 = QueryInt("Emblem3");
			EmblemValue3 = QueryInt("EmblemValue3");
			Emblem4 = QueryInt("Emblem4");
			EmblemValue4 = QueryInt("EmblemValue4");
			Emblem5 = QueryInt("Emblem5");
			EmblemValue5 = QueryInt("EmblemValue5");
			Emblem6 = QueryInt("Emblem6");
			EmblemValue6 = QueryInt("EmblemValue6");
			Emblem7 = QueryInt("Emblem7");
			EmblemValue7 = QueryInt("EmblemValue7");
			Emblem8 = QueryInt("Emblem8");
			EmblemValue8 = QueryInt("EmblemValue8");
			Throne1 = QueryInt("Throne1");
			ThroneValue1 = QueryInt("ThroneValue1");
			Throne2 = QueryInt("Throne2");
			ThroneValue2 = QueryInt("ThroneValue2");
			Throne3 = QueryInt("Throne3");
			ThroneValue3 = QueryInt("ThroneValue3");
			Throne4 = QueryInt("Throne4");
			ThroneValue4 = QueryInt("ThroneValue4");
			Equips = QueryIntArrayS("Equips");

			return base.Initialize();
		}
	}
}
