/*
 * One resonance level row: two item costs, the slot it belongs to and six flat or percent stat
 * bonuses, all loaded by Initialize on the first property read. GetAttrs exposes the six stats as
 * a dictionary keyed by the names in s_ATTR.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class HolyItemResonanceLvConfig : IConfig
	{
		/// <summary>
		/// Built by GetAttrs on the first call and then returned as the same instance, so a caller
		/// that modifies it changes what later callers see.
		/// </summary>
		private Dictionary<string, Fix64> m_Attrs;

		protected int m_CostItem1;

		protected int m_CostNum1;

		protected int m_CostItem2;

		protected int m_CostNum2;

		protected int m_Slot;

		protected Fix64 m_Hp;

		protected Fix64 m_Atk;

		protected Fix64 m_Defend;

		protected Fix64 m_HpPercent;

		protected Fix64 m_AtkPercent;

		protected Fix64 m_DefendPercent;

		/// <summary>
		/// Attribute names used both as GetAttrs keys and as the row field names the values are
		/// read from.
		/// </summary>
		public static string[] s_ATTR = new string[]{
			"Hp",
			"Atk",
			"Defend",
			"HpPercent",
			"AtkPercent",
			"DefendPercent"
		};

		/// <summary>
		/// Reads the values straight from the row with QueryFix64 instead of through the
		/// properties, so it does not depend on Initialize having run.
		/// </summary>
		public Dictionary<string, Fix64> GetAttrs()
		{
			if (this.m_Attrs != null)
			{
				return this.m_Attrs;
			}
			this.m_Attrs = new Dictionary<string, Fix64>();
			for (int i = 0, count = s_ATTR.Length; i < count; ++i)
			{
				this.m_Attrs.Add(s_ATTR[i], this.QueryFix64(s_ATTR[i]));
			}
			return this.m_Attrs;
		}

		/// <summary>
		/// Getters call Initialize first; setters do not, so Initialize can assign through them
		/// without recursion.
		/// </summary>
		public int CostItem1
		{
			get
			{
				Initialize();
				return this.m_CostItem1;
			}
			protected set
			{
				this.m_CostItem1 = value;
			}
		}

		public int CostNum1
		{
			get
			{
				Initialize();
				return this.m_CostNum1;
			}
			protected set
			{
				this.m_CostNum1 = value;
			}
		}

		public int CostItem2
		{
			get
			{
				Initialize();
				return this.m_CostItem2;
			}
			protected set
			{
				this.m_CostItem2 = value;
			}
		}

		public int CostNum2
		{
			get
			{
				Initialize();
				return this.m_CostNum2;
			}
			protected set
			{
				this.m_CostNum2 = value;
			}
		}

		public int Slot
		{
			get
			{
				Initialize();
				return this.m_Slot;
			}
			protected set
			{
				this.m_Slot = value;
			}
		}

		public Fix64 Hp
		{
			get
			{
				Initialize();
				return this.m_Hp;
			}
			protected set
			{
				this.m_Hp = value;
			}
		}

		public Fix64 Atk
		{
			get
			{
				Initialize();
				return this.m_Atk;
			}
			protected set
			{
				this.m_Atk = value;
			}
		}

		public Fix64 Defend
		{
			get
			{
				Initialize();
				return this.m_Defend;
			}
			protected set
			{
				this.m_Defend = value;
			}
		}

		public Fix64 HpPercent
		{
			get
			{
				Initialize();
				return this.m_HpPercent;
			}
			protected set
			{
				this.m_HpPercent = value;
			}
		}

		public Fix64 AtkPercent
		{
			get
			{
				Initialize();
				return this.m_AtkPercent;
			}
			protected set
			{
				this.m_AtkPercent = value;
			}
		}

		public Fix64 DefendPercent
		{
			get
			{
				Initialize();
				return this.m_DefendPercent;
			}
			protected set
			{
				this.m_DefendPercent = value;
			}
		}

		public HolyItemResonanceLvConfig()
			: base()
		{
			this.m_HasBonus = false;
		}

		/// <summary>
		/// Runs once; while m_Initialized is true it returns false without touching the fields.
		/// </summary>
		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			this.CostItem1 = QueryInt("CostItem1");
			this.CostNum1 = QueryInt("CostNum1");
			this.CostItem2 = QueryInt("CostItem2");
			this.CostNum2 = QueryInt("CostNum2");
			this.Slot = QueryInt("Slot");
			this.Hp = QueryFix64("Hp");
			this.Atk = QueryFix64("Atk");
			this.Defend = QueryFix64("Defend");
			this.HpPercent = QueryFix64("HpPercent");
			this.AtkPercent = QueryFix64("AtkPercent");
			this.DefendPercent = QueryFix64("DefendPercent");
			return base.Initialize();
		}
	}
}
