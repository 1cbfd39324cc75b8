/*
 * Holds one row of the adventure table. Initialize reads every column once through the Query
 * helpers into protected fields, and every public getter calls Initialize first, so a row fills
 * itself on first read. Two derived lists are built on top of the columns. GetAttrs resolves the
 * Attrs ids through AdventureAttrConfigCategory. GetBattleAttrs gathers the six Attr/Value slots.
 * Each list is built when first requested while its field is still null; calling BuildMulti or
 * BuildBattleAttrs directly replaces it.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class AdventureConfig: IConfig
	{
		protected int m_Exp;
		protected int m_Icon;
		protected string m_Key;
		/// <summary>
		/// Ids of AdventureAttrConfigCategory rows; BuildMulti looks up each one.
		/// </summary>
		protected int[] m_Attrs;
		/// <summary>
		/// Six fixed attribute slots; a slot enters the battle list only when its value is above
		/// zero.
		/// </summary>
		protected string m_Attr1;
		protected Fix64 m_Value1;
		protected string m_Attr2;
		protected Fix64 m_Value2;
		protected string m_Attr3;
		protected Fix64 m_Value3;
		protected string m_Attr4;
		protected Fix64 m_Value4;
		protected string m_Attr5;
		protected Fix64 m_Value5;
		protected string m_Attr6;
		protected Fix64 m_Value6;

		#region Temp
		/// <summary>
		/// Null means "not built yet". An empty result is still a non-null list, so GetAttrs will
		/// not rebuild it.
		/// </summary>
		private List<AttrInfo> m_AttrInfos;
		private List<AttrInfo> m_BattleAttrInfos;

		public List<AttrInfo> GetAttrs()
		{
			if (m_AttrInfos == null)
			{
				BuildMulti();
			}
			return m_AttrInfos;
		}

		public void BuildMulti()
		{
			// Starts a new list each call, so calling again replaces the cache rather than
			// appending to it.
			m_AttrInfos = new List<AttrInfo>();
			for (int i = 0, len = Attrs.Length; i < len; i++)
			{
				// Ids with no matching row are skipped. For example, Attrs {3, 99} with only row 3
				// defined yields one entry.
				var cfg = AdventureAttrConfigCategory.Instance.Get(Attrs[i]);
				if (cfg != null)
				{
					// Carries the row's attribute key, value and Item into a new AttrInfo.
					m_AttrInfos.Add(AttrInfo.New(cfg.Attr, cfg.Value, cfg.Item));
				}
			}
		}

		public List<AttrInfo> GetBattleAttrs()
		{
			if (m_BattleAttrInfos == null)
			{
				BuildBattleAttrs();
			}
			return m_BattleAttrInfos;
		}

		public void BuildBattleAttrs()
		{
			// Rebuilt from scratch on each call.
			m_BattleAttrInfos = new List<AttrInfo>();
			//只能各属性不超过一级
			if (this.Value1 > 0)
			{
				// Zero or negative slots are left out. For example, Value1 = 5 and Value2 = 0 give
				// a single entry for Attr1; the third argument is 0 for every slot.
				m_BattleAttrInfos.Add(AttrInfo.New(this.Attr1, this.Value1, 0));
			}
			if (this.Value2 > 0)
			{
				m_BattleAttrInfos.Add(AttrInfo.New(this.Attr2, this.Value2, 0));
			}
			if (this.Value3 > 0)
			{
				m_BattleAttrInfos.Add(AttrInfo.New(this.Attr3, this.Value3, 0));
			}

			if (this.Value4 > 0)
			{
				m_BattleAttrInfos.Add(AttrInfo.New(this.Attr4, this.Value4, 0));
			}
			if (this.Value5 > 0)
			{
				m_BattleAttrInfos.Add(AttrInfo.New(this.Attr5, this.Value5, 0));
			}
			if (this.Value6 > 0)
			{
				m_BattleAttrInfos.Add(AttrInfo.New(this.Attr6, this.Value6, 0));
			}
		}
		#endregion


		/// <summary>
		/// Every getter runs Initialize before returning its field; the setters only store, and
		/// Initialize fills them.
		/// </summary>
		public int Exp
		{
		    get
            {
                this.Initialize();
                return this.m_Exp;
            }
		    protected set
            {
                this.m_Exp = value;
            }
		}

		public int Icon
		{
		    get
            {
                this.Initialize();
                return this.m_Icon;
            }
		    protected set
            {
                this.m_Icon = value;
            }
		}

		public string Key
		{
		    get
            {
                this.Initialize();
                return this.m_Key;
            }
		    protected set
            {
                this.m_Key = value;
            }
		}

		public int[] Attrs
		{
		    get
            {
                this.Initialize();
                return this.m_Attrs;
            }
		    protected set
            {
                this.m_Attrs = value;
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


		public AdventureConfig()
		{
			this.m_HasBonus = false;
		}
		public override bool Initialize()
    	{
			// Once m_Initialized is true, later calls return false at once, so the Initialize call
			// in each getter costs only this check.
			if (this.m_Initialized)
			{
				return false;
			}
			// Values go through the protected setters, which do not call Initialize, so reading
			// columns never re-enters this method.
			this.Exp = QueryInt("Exp");
			this.Icon = QueryInt("Icon");
			this.Key = QueryString("Key");
			this.Attrs = QueryIntArrayS("Attrs");
			this.Attr1 = QueryString("Attr1");
			this.Value1 = QueryFix64("Value1");
			this.Attr2 = QueryString("Attr2");
			this.Value2 = QueryFix64("Value2");
			this.Attr3 = QueryString("Attr3");
			this.Value3 = QueryFix64("Value3");
			this.Attr4 = QueryString("Attr4");
			this.Value4 = QueryFix64("Value4");
			this.Attr5 = QueryString("Attr5");
			this.Value5 = QueryFix64("Value5");
			this.Attr6 = QueryString("Attr6");
			this.Value6 = QueryFix64("Value6");
			// All columns are in place before the base Initialize runs, and its result is
			// returned.
			return base.Initialize();
		}
	}
}
