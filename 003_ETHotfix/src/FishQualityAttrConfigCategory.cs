/*
 * Describes the Fish/FishQualityAttrConfig table as an IntGroupConfig: rows are tied to a Group
 * and add Level, Exp and three attribute name and value pairs. Attribute values are Fix64 read
 * through QueryFix64, while the names are plain strings. All columns load together on the first
 * getter call.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class FishQualityAttrConfigCategory : IntGroupConfigCategory
	{
		public static FishQualityAttrConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof (FishQualityAttrConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Fish/FishQualityAttrConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class FishQualityAttrConfig : IntGroupConfig
	{
		protected int m_Group;
		protected int m_Level;
		protected int m_Exp;
		protected string m_Attr1;
		/// <summary>
		/// Each AttrN string is paired with AttrValueN by matching suffix, and the pairing exists
		/// only through those names and the order of reads in Initialize.
		/// </summary>
		protected Fix64 m_AttrValue1;
		protected string m_Attr2;
		protected Fix64 m_AttrValue2;
		protected string m_Attr3;
		protected Fix64 m_AttrValue3;
		
		/// <summary>
		/// This overrides Group from IntGroupConfig, so grouping code written against the base type
		/// reads the Group column of this table.
		/// </summary>
		public override int Group
		{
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
		public int Exp
		{
			get
			{
				Initialize();
				return m_Exp;
			}
			protected set
			{
				m_Exp = value;
			}
		}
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
		public Fix64 AttrValue1
		{
			get
			{
				Initialize();
				return m_AttrValue1;
			}
			protected set
			{
				m_AttrValue1 = value;
			}
		}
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
		public Fix64 AttrValue2
		{
			get
			{
				Initialize();
				return m_AttrValue2;
			}
			protected set
			{
				m_AttrValue2 = value;
			}
		}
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
		public Fix64 AttrValue3
		{
			get
			{
				Initialize();
				return m_AttrValue3;
			}
			protected set
			{
				m_AttrValue3 = value;
			}
		}
		public FishQualityAttrConfig()
		{
			m_HasBonus = false;
		}
		
		/// <summary>
		/// Columns are read in the order they are declared, and base.Initialize is called last,
		/// after every field here has a value.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Group = QueryInt("Group");
			Level = QueryInt("Level");
			Exp = QueryInt("Exp");
			Attr1 = QueryString("Attr1");
			AttrValue1 = QueryFix64("AttrValue1");
			Attr2 = QueryString("Attr2");
			AttrValue2 = QueryFix64("AttrValue2");
			Attr3 = QueryString("Attr3");
			AttrValue3 = QueryFix64("AttrValue3");
			return base.Initialize();
		}
	}
}
