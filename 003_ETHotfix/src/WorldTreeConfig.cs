/*
 * Holds one row of the world tree table. It has a Cost, six slots each made of an attribute name
 * string and a Fix64 amount, and an IsSpecial flag declared between slot 3 and slot 4. Getters
 * call Initialize. While m_Initialized is false, Initialize reads Cost with QueryInt, names with
 * QueryString, amounts with QueryFix64 and the flag with QueryBoolean, then returns
 * base.Initialize's result. Rows report no bonus.
 */
using ETModel;

namespace ETHotfix
{
	public class WorldTreeConfig: ETModel.IConfig
    {
		protected int m_Cost;
		/// <summary>
		/// Slot N's name and amount come from separate columns, AttrN and ValueN. This class does
		/// not link them beyond the shared number.
		/// </summary>
		protected string m_Attr1;
		protected Fix64 m_Value1;
		protected string m_Attr2;
		protected Fix64 m_Value2;
		protected string m_Attr3;
		protected Fix64 m_Value3;
		/// <summary>
		/// IsSpecial sits between slot 3 and slot 4, both in the fields and in the load order.
		/// </summary>
		protected bool m_IsSpecial;
		protected string m_Attr4;
		protected Fix64 m_Value4;
		protected string m_Attr5;
		protected Fix64 m_Value5;
		protected string m_Attr6;
		protected Fix64 m_Value6;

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
		public string Attr1
		{
			get
			{
				this.Initialize();
				return this.m_Attr1;
			}

			protected set
			{
				this.m_Attr1 = value;
			}
		}
		public Fix64 Value1
		{
			get
			{
				this.Initialize();
				return this.m_Value1;
			}

			protected set
			{
				this.m_Value1 = value;
			}
		}
		public string Attr2
		{
			get
			{
				this.Initialize();
				return this.m_Attr2;
			}

			protected set
			{
				this.m_Attr2 = value;
			}
		}
		public Fix64 Value2
		{
			get
			{
				this.Initialize();
				return this.m_Value2;
			}

			protected set
			{
				this.m_Value2 = value;
			}
		}
		public string Attr3
		{
			get
			{
				this.Initialize();
				return this.m_Attr3;
			}

			protected set
			{
				this.m_Attr3 = value;
			}
		}
		public Fix64 Value3
		{
			get
			{
				this.Initialize();
				return this.m_Value3;
			}

			protected set
			{
				this.m_Value3 = value;
			}
		}
		public bool IsSpecial
		{
			get
			{
				this.Initialize();
				return this.m_IsSpecial;
			}

			protected set
			{
				this.m_IsSpecial = value;
			}
		}
		public string Attr4
		{
			get
			{
				this.Initialize();
				return this.m_Attr4;
			}

			protected set
			{
				this.m_Attr4 = value;
			}
		}
		public Fix64 Value4
		{
			get
			{
				this.Initialize();
				return this.m_Value4;
			}

			protected set
			{
				this.m_Value4 = value;
			}
		}
		public string Attr5
		{
			get
			{
				this.Initialize();
				return this.m_Attr5;
			}

			protected set
			{
				this.m_Attr5 = value;
			}
		}
		public Fix64 Value5
		{
			get
			{
				this.Initialize();
				return this.m_Value5;
			}

			protected set
			{
				this.m_Value5 = value;
			}
		}
		public string Attr6
		{
			get
			{
				this.Initialize();
				return this.m_Attr6;
			}

			protected set
			{
				this.m_Attr6 = value;
			}
		}
		public Fix64 Value6
		{
			get
			{
				this.Initialize();
				return this.m_Value6;
			}

			protected set
			{
				this.m_Value6 = value;
			}
		}

		public WorldTreeConfig()
		{
			// World tree rows are marked as having no bonus.
			this.m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// A second call returns false and leaves all fourteen fields unchanged. Setting
			// m_Initialized happens outside this class.
			if (this.m_Initialized)
			{
				return false;
			}
			// Writing through setters keeps the load from calling a getter, which would run
			// Initialize again.
			this.Cost = base.QueryInt("Cost");
			this.Attr1 = base.QueryString("Attr1");
			this.Value1 = base.QueryFix64("Value1");
			this.Attr2 = base.QueryString("Attr2");
			this.Value2 = base.QueryFix64("Value2");
			this.Attr3 = base.QueryString("Attr3");
			this.Value3 = base.QueryFix64("Value3");
			this.IsSpecial = base.QueryBoolean("IsSpecial");
			this.Attr4 = base.QueryString("Attr4");
			this.Value4 = base.QueryFix64("Value4");
			this.Attr5 = base.QueryString("Attr5");
			this.Value5 = base.QueryFix64("Value5");
			this.Attr6 = base.QueryString("Attr6");
			this.Value6 = base.QueryFix64("Value6");
			// The base step runs last, once every slot and the flag are stored.
			return base.Initialize();
		}
	}
}
