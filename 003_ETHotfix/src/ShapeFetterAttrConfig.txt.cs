/*
 * Holds one row of a shape-fetter attribute table, where the row belongs to a Group and has a
 * Level and a required Star. Each property getter calls Initialize first, so columns are read into
 * the backing fields on first access. GetAttrs works apart from those fields: the first call runs
 * BuildMulti, which reads numbered Attr/Value column pairs straight from DB into a cached AttrInfo
 * list.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{	
	public class ShapeFetterAttrConfig: IConfig
	{
		/// <summary>
		/// Stays null until the first GetAttrs call, and then holds the cached list, which may be
		/// empty.
		/// </summary>
		private List<AttrInfo> m_AttrInfos;
		public List<AttrInfo> GetAttrs()
		{
			if (m_AttrInfos == null)
			{
				BuildMulti();
			}
			return m_AttrInfos;
		}
		/// <summary>
		/// Reads pairs in the order Attr1/Value1, Attr2/Value2 and so on. Example: if Attr1 to
		/// Attr3 exist, Attr4 does not and Value2 is 0, the list holds pairs 1 and 3. The loop
		/// stops at index 4.
		/// </summary>
		public void BuildMulti()
	    {
			m_AttrInfos = new List<AttrInfo>();
			var attrKey = "Attr";
			var valKey = "Value";
			var index = 0;
			while (true)
			{
				++index;
				var attrName = attrKey + index.ToString();
				// The scan ends at the first missing AttrN key, so any pairs after a gap in the
				// numbering are never read.
				if (!DB.ContainsKey(attrName)) break;
				var attr = DB.QueryString(attrName);
				var val = DB.QueryFix64( $"{valKey}{index}");
                // A pair with a zero or negative value is dropped, but the loop still goes on to
                // the next index.
                if (val <= 0)
                    continue;
                m_AttrInfos.Add(AttrInfo.New(attr, val));
			}
		}

		protected int m_Group;
		/// <summary>
		/// 羁绊ID
		/// </summary>
		public int Group
		{
			// Initialize returns at once when m_Initialized is set, so calling it from every
			// getter only costs a flag check after the first load.
			get 
			{
				Initialize();
				return m_Group; 
			}
			protected set
			{
				m_Group = value;
			}
		}

		protected int m_Level;
		/// <summary>
		/// 等级
		/// </summary>
		public int Level
		{
			get 
			{
				Initialize();
				return m_Level; 
			}
			protected set
			{
				m_Level = value;
			}
		}

		protected int m_Star;
		/// <summary>
		/// 条件星级
		/// </summary>
		public int Star
		{
			get 
			{
				Initialize();
				return m_Star; 
			}
			protected set
			{
				m_Star = value;
			}
		}

		protected string m_Attr1;
		/// <summary>
		/// 属性1
		/// </summary>
		public string Attr1
		{
			get 
			{
				Initialize();
				return m_Attr1; 
			}
			protected set
			{
				m_Attr1 = value;
			}
		}

		protected Fix64 m_Value1;
		/// <summary>
		/// 属性1
		/// </summary>
		public Fix64 Value1
		{
			get 
			{
				Initialize();
				return m_Value1; 
			}
			protected set
			{
				m_Value1 = value;
			}
		}

		protected string m_Attr2;
		/// <summary>
		/// 属性2
		/// </summary>
		public string Attr2
		{
			get 
			{
				Initialize();
				return m_Attr2; 
			}
			protected set
			{
				m_Attr2 = value;
			}
		}

		protected Fix64 m_Value2;
		/// <summary>
		/// 属性2值
		/// </summary>
		public Fix64 Value2
		{
			get 
			{
				Initialize();
				return m_Value2; 
			}
			protected set
			{
				m_Value2 = value;
			}
		}

		protected string m_Attr3;
		/// <summary>
		/// 属性3
		/// </summary>
		public string Attr3
		{
			get 
			{
				Initialize();
				return m_Attr3; 
			}
			protected set
			{
				m_Attr3 = value;
			}
		}

		protected Fix64 m_Value3;
		/// <summary>
		/// 属性3值
		/// </summary>
		public Fix64 Value3
		{
			get 
			{
				Initialize();
				return m_Value3; 
			}
			protected set
			{
				m_Value3 = value;
			}
		}

		protected string m_Attr4;
		/// <summary>
		/// 属性4
		/// </summary>
		public string Attr4
		{
			get 
			{
				Initialize();
				return m_Attr4; 
			}
			protected set
			{
				m_Attr4 = value;
			}
		}

		protected Fix64 m_Value4;
		/// <summary>
		/// 属性4值
		/// </summary>
		public Fix64 Value4
		{
			get 
			{
				Initialize();
				return m_Value4; 
			}
			protected set
			{
				m_Value4 = value;
			}
		}

		public ShapeFetterAttrConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Fills every backing field from its column through the protected setters, then hands off
		/// to the base Initialize. It returns false without reading anything when m_Initialized is
		/// already set.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) return false;
			Group = QueryInt("Group");
			Level = QueryInt("Level");
			Star = QueryInt("Star");
			Attr1 = QueryString("Attr1");
			Value1 = QueryFix64("Value1");
			Attr2 = QueryString("Attr2");
			Value2 = QueryFix64("Value2");
			Attr3 = QueryString("Attr3");
			Value3 = QueryFix64("Value3");
			Attr4 = QueryString("Attr4");
			Value4 = QueryFix64("Value4");
			return base.Initialize();
		}

		
	}
}
