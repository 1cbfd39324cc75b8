/*
 * Holds one row of the unit quality table and turns it into stat multipliers. Its columns are read
 * lazily: every property getter calls Initialize, which fills the backing fields through the base
 * query helpers and then defers to base.Initialize. Separately, Init builds the Total fields as
 * running products of the per-row factors of the rows of the same force up to this one. GetValue
 * runs Init on first use and hands out one of those products by stat name. Init reads
 * UnitQualityConfigCategory.Instance, so it can only run after that category has finished loading.
 */
using ETModel;

namespace ETHotfix
{
	public class UnitQualityConfig : IConfig
	{
		/// <summary>
		/// Guards Init only. It is separate from the m_Initialized flag that Initialize checks, so
		/// the column values and the Total products are loaded at different times.
		/// </summary>
		private bool m_IsInit;

		#region 叠加属性:全在底层会循环

		/// <summary>
		/// These are cumulative multiplier products. They keep their default until Init runs, and
		/// Init resets each to one before multiplying.
		/// </summary>
		public Fix64 TotalHp;

		public Fix64 TotalAtn;

		public Fix64 TotalInt;

		public Fix64 TotalDef;

		public Fix64 TotalRes;

		public Fix64 TotalHitValue;

		public Fix64 TotalDodgeValue;

		public Fix64 TotalBlock;

		#endregion

		protected int m_Quality;
		protected UnitForce m_Force;
		protected Fix64 m_Hp;
		protected Fix64 m_Atn;
		protected Fix64 m_Int;
		protected Fix64 m_Def;
		protected Fix64 m_Res;
		protected Fix64 m_HitValue;
		protected Fix64 m_DodgeValue;
		protected Fix64 m_Block;
		protected int m_LvUpper;
		protected int[] m_Self;
		protected int[] m_Race;
		protected int[] m_Any;
		protected int[] m_Appoint;
		protected int[] m_UpLimit;
		protected int m_Cost;
		protected int m_WorldTreeCoin;

		public UnitQualityConfig()
		{
			m_HasBonus = false;
		}

		public void Init()
		{
			// Each product starts at one, so multiplying in the first row leaves that row's factor
			// unchanged.
			TotalHp = Fix64.one;
			TotalAtn = Fix64.one;
			TotalInt = Fix64.one;
			TotalDef = Fix64.one;
			TotalRes = Fix64.one;
			TotalHitValue = Fix64.one;
			TotalDodgeValue = Fix64.one;
			TotalBlock = Fix64.one;

			// Reading Force runs Initialize first, so Init works even if no column has been read
			// yet. The loop walks the force's rows in the dictionary's enumeration order and stops
			// at the first row whose Id exceeds this one, so the product covers the intended rows
			// only when they come out in ascending Id. Example: rows with Id 1, 2 and 3 and Hp
			// 1.1, 1.2 and 1.5; for Id 2, TotalHp = 1 × 1.1 × 1.2 = 1.32, and the loop breaks on
			// Id 3. GetConfigs returns null for a force with no rows.
			foreach (var item in UnitQualityConfigCategory.Instance.GetConfigs(Force))
			{
				if (Id < item.Value.Id)
					break;
				TotalHp *= item.Value.Hp;
				TotalAtn *= item.Value.Atn;
				TotalInt *= item.Value.Int;
				TotalDef *= item.Value.Def;
				TotalRes *= item.Value.Res;
				TotalHitValue *= item.Value.HitValue;
				TotalDodgeValue *= item.Value.DodgeValue;
				TotalBlock *= item.Value.Block;
			}
			m_IsInit = true;
		}

		/// <summary>
		/// Copies only the eight products and leaves m_IsInit untouched. The first GetValue on this
		/// instance therefore still runs Init and replaces the copied values with ones computed
		/// from its own Id and Force.
		/// </summary>
		public void Copy(UnitQualityConfig other)
		{
			TotalHp = other.TotalHp;
			TotalAtn = other.TotalAtn;
			TotalInt = other.TotalInt;
			TotalDef = other.TotalDef;
			TotalRes = other.TotalRes;
			TotalHitValue = other.TotalHitValue;
			TotalDodgeValue = other.TotalDodgeValue;
			TotalBlock = other.TotalBlock;
		}

		/// <summary>
		/// A type string other than the eight handled names falls through and returns one, a
		/// neutral multiplier. Matching is exact and case-sensitive.
		/// </summary>
		public Fix64 GetValue(string type)
		{
			if (!m_IsInit)
			{
				Init();
			}
			Fix64 value = Fix64.one;
			switch (type)
			{
				case "Hp":
					value = TotalHp;
					break;
				case "Atn":
					value = TotalAtn;
					break;
				case "Int":
					value = TotalInt;
					break;
				case "Def":
					value = TotalDef;
					break;
				case "Res":
					value = TotalRes;
					break;
				case "HitValue":
					value = TotalHitValue;
					break;
				case "DodgeValue":
					value = TotalDodgeValue;
					break;
				case "Block":
					value = TotalBlock;
					break;
			}
			return value;
		}

		#region public

		public int Quality
		{
			get
			{
				Initialize();
				return this.m_Quality;
			}
			protected set { this.m_Quality = value; }
		}

		public UnitForce Force
		{
			get
			{
				Initialize();
				return this.m_Force;
			}
			protected set { this.m_Force = value; }
		}

		public Fix64 Hp
		{
			get
			{
				Initialize();
				return this.m_Hp;
			}
			protected set { this.m_Hp = value; }
		}

		public Fix64 Atn
		{
			get
			{
				Initialize();
				return this.m_Atn;
			}
			protected set { this.m_Atn = value; }
		}

		public Fix64 Int
		{
			get
			{
				Initialize();
				return this.m_Int;
			}
			protected set { this.m_Int = value; }
		}

		public Fix64 Def
		{
			get
			{
				Initialize();
				return this.m_Def;
			}
			protected set { this.m_Def = value; }
		}

		public Fix64 Res
		{
			get
			{
				Initialize();
				return this.m_Res;
			}
			protected set { this.m_Res = value; }
		}

		public Fix64 HitValue
		{
			get
			{
				Initialize();
				return this.m_HitValue;
			}
			protected set { this.m_HitValue = value; }
		}

		public Fix64 DodgeValue
		{
			get
			{
				Initialize();
				return this.m_DodgeValue;
			}
			protected set { this.m_DodgeValue = value; }
		}

		public Fix64 Block
		{
			get
			{
				Initialize();
				return this.m_Block;
			}
			protected set { this.m_Block = value; }
		}

		public int LvUpper
		{
			get
			{
				Initialize();
				return this.m_LvUpper;
			}
			protected set { this.m_LvUpper = value; }
		}

		public int[] Self
		{
			get
			{
				Initialize();
				return this.m_Self;
			}
			protected set { this.m_Self = value; }
		}

		public int[] Race
		{
			get
			{
				Initialize();
				return this.m_Race;
			}
			protected set { this.m_Race = value; }
		}

		public int[] Any
		{
			get
			{
				Initialize();
				return this.m_Any;
			}
			protected set { this.m_Any = value; }
		}

		public int[] Appoint
		{
			get
			{
				Initialize();
				return this.m_Appoint;
			}
			protected set { this.m_Appoint = value; }
		}

		public int[] UpLimit
		{
			get
			{
				Initialize();
				return this.m_UpLimit;
			}
			protected set { this.m_UpLimit = value; }
		}

		public int Cost
		{
			get
			{
				Initialize();
				return this.m_Cost;
			}
			protected set { this.m_Cost = value; }
		}

		public int WorldTreeCoin
		{
			get
			{
				Initialize();
				return this.m_WorldTreeCoin;
			}
			protected set { this.m_WorldTreeCoin = value; }
		}

		/// <summary>
		/// Returns false at once when m_Initialized is already set. The assignments go through the
		/// protected setters, which do not call Initialize, so filling the fields cannot recurse
		/// into the getters.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;


			this.Quality = QueryInt("Quality");
			this.Force = QueryEnum<UnitForce>("Force");
			this.Hp = QueryFix64("Hp");
			this.Atn = QueryFix64("Atn");
			this.Int = QueryFix64("Int");
			this.Def = QueryFix64("Def");
			this.Res = QueryFix64("Res");
			this.HitValue = QueryFix64("HitValue");
			this.DodgeValue = QueryFix64("DodgeValue");
			this.Block = QueryFix64("Block");
			this.LvUpper = QueryInt("LvUpper");
			this.Self = QueryIntArrayS("Self");
			this.Race = QueryIntArrayS("Race");
			this.Any = QueryIntArrayS("Any");
			this.Appoint = QueryIntArrayS("Appoint");
			this.UpLimit = QueryIntArrayS("UpLimit");
			this.Cost = QueryInt("Cost");
			this.WorldTreeCoin = QueryInt("WorldTreeCoin");
			return base.Initialize();
		}
		#endregion
	}
}
