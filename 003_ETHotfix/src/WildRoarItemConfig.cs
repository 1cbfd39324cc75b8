/*
 * Holds one row of the WildRoar item table: nine columns read lazily, Value as a Fix64 via
 * QueryFix64 and the rest as ints. Getters call Initialize. While m_Initialized is false,
 * Initialize fills every protected field and then returns base.Initialize's result. The class also
 * declares named int constants for the values 1 through 5.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class WildRoarItemConfig: ETModel.IConfig
    {
		/// <summary>
		/// Compile-time constants, reachable as WildRoarItemConfig.Snowstorm and so on without
		/// loading any row.
		/// </summary>
		public const int Snowstorm = 1;
		public const int ReaperMissile = 2;
		public const int CollisionEx = 3;
		public const int Tornado = 4;
		public const int AccelerationOfTime = 5;
		protected int m_Item;
		protected int m_Score;
		protected int m_Cost;
		protected int m_Limit;
		protected int m_Type;
		protected int m_Time;
		/// <summary>
		/// Value is the only column that is not an int, and it is read with QueryFix64.
		/// </summary>
		protected Fix64 m_Value;
		protected int m_MaxUse;
		protected int m_Free;

		public int Item
		{
			get
			{
				this.Initialize();
				return this.m_Item;
			}

			protected set
			{
				this.m_Item = value;
			}
		}
		public int Score
		{
			get
			{
				this.Initialize();
				return this.m_Score;
			}

			protected set
			{
				this.m_Score = value;
			}
		}
		public int Cost
		{
			get
			{
				this.Initialize();
				return this.m_Cost;
			}

			protected set
			{
				this.m_Cost = value;
			}
		}
		public int Limit
		{
			get
			{
				this.Initialize();
				return this.m_Limit;
			}

			protected set
			{
				this.m_Limit = value;
			}
		}
		public int Type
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
		public int Time
		{
			get
			{
				this.Initialize();
				return this.m_Time;
			}

			protected set
			{
				this.m_Time = value;
			}
		}
		public Fix64 Value
		{
			get
			{
				this.Initialize();
				return this.m_Value;
			}

			protected set
			{
				this.m_Value = value;
			}
		}
		public int MaxUse
		{
			get
			{
				this.Initialize();
				return this.m_MaxUse;
			}

			protected set
			{
				this.m_MaxUse = value;
			}
		}
		public int Free
		{
			get
			{
				this.Initialize();
				return this.m_Free;
			}

			protected set
			{
				this.m_Free = value;
			}
		}

		public WildRoarItemConfig()
		{
			// Rows of this table carry no bonus, unlike the themed and ranked tables here.
			this.m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// A repeat call returns false and skips all queries. m_Initialized is not set in this
			// class.
			if (this.m_Initialized)
			{
				return false;
			}
			// Setters, not getters, are used so that loading does not call Initialize again.
			this.Item = base.QueryInt("Item");
			this.Score = base.QueryInt("Score");
			this.Cost = base.QueryInt("Cost");
			this.Limit = base.QueryInt("Limit");
			this.Type = base.QueryInt("Type");
			this.Time = base.QueryInt("Time");
			this.Value = base.QueryFix64("Value");
			this.MaxUse = base.QueryInt("MaxUse");
			this.Free = base.QueryInt("Free");
			return base.Initialize();
		}
	}
}
