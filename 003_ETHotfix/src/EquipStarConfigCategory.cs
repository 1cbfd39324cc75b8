/*
 * Loads equipment star rows into a category keyed by equipment type and star, and exposes each
 * row's LimitStar as a lookup. Each EquipStarConfig row reads its base attribute, four attribute
 * pairs, Chip and LimitStar lazily on first property access. The static Instance is set only after
 * base EndInit completes.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipStarConfigCategory: ACategory<EquipStarConfig>
	{
		public static EquipStarConfigCategory Instance;
		/// <summary>
		/// Fixed at 5 in code rather than derived from the loaded rows.
		/// </summary>
		public int MaxStar => 5;
		public EquipStarConfig GetConfig(EquipType equipType, int star)
		{
			// Uses the same layout as the refine table: 100 keys per type, with star offset by
			// one. Type 1 at star 4 gives key 105, and stars 0 to 99 stay within the type's block.
			var key = (int)equipType * 100 + star + 1;
			return Get(key);
		}
		public int GetStarLimitLevel(EquipType equipType, int star)
		{
			// Returns the row's LimitStar, or 0 when GetConfig yields null, so a missing row reads
			// as 0.
			var cfg = GetConfig(equipType, star);
			if (cfg != null)
			{
				return cfg.LimitStar;
			}
			return 0;
		}
		public override Type ConfigType => typeof(EquipStarConfig);
		public override string ConfigFile => "Equip/EquipStarConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class EquipStarConfig : IConfig
	{
		protected int m_Star;
		public int Star { get { Initialize(); return m_Star; } protected set { m_Star = value; } }
		protected Fix64 m_BaseAttr;
		public Fix64 BaseAttr { get { Initialize(); return m_BaseAttr; } protected set { m_BaseAttr = value; } }
		protected string m_Attr1;
		public string Attr1 { get { Initialize(); return m_Attr1; } protected set { m_Attr1 = value; } }
		protected Fix64 m_AttrValue1;
		public Fix64 AttrValue1 { get { Initialize(); return m_AttrValue1; } protected set { m_AttrValue1 = value; } }
		protected string m_Attr2;
		public string Attr2 { get { Initialize(); return m_Attr2; } protected set { m_Attr2 = value; } }
		protected Fix64 m_AttrValue2;
		public Fix64 AttrValue2 { get { Initialize(); return m_AttrValue2; } protected set { m_AttrValue2 = value; } }
		protected string m_Attr3;
		public string Attr3 { get { Initialize(); return m_Attr3; } protected set { m_Attr3 = value; } }
		protected Fix64 m_AttrValue3;
		public Fix64 AttrValue3 { get { Initialize(); return m_AttrValue3; } protected set { m_AttrValue3 = value; } }
		protected string m_Attr4;
		public string Attr4 { get { Initialize(); return m_Attr4; } protected set { m_Attr4 = value; } }
		protected Fix64 m_AttrValue4;
		public Fix64 AttrValue4 { get { Initialize(); return m_AttrValue4; } protected set { m_AttrValue4 = value; } }
		protected int m_Chip;
		public int Chip { get { Initialize(); return m_Chip; } protected set { m_Chip = value; } }
		protected int m_LimitStar;
		public int LimitStar { get { Initialize(); return m_LimitStar; } protected set { m_LimitStar = value; } }
		public EquipStarConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Star is read into the row, but lookups go through the computed key and not through
			// this value.
			Star = QueryInt("Star");
			BaseAttr = QueryFix64("BaseAttr");
			Attr1 = QueryString("Attr1");
			AttrValue1 = QueryFix64("AttrValue1");
			Attr2 = QueryString("Attr2");
			AttrValue2 = QueryFix64("AttrValue2");
			Attr3 = QueryString("Attr3");
			AttrValue3 = QueryFix64("AttrValue3");
			Attr4 = QueryString("Attr4");
			AttrValue4 = QueryFix64("AttrValue4");
			Chip = QueryInt("Chip");
			LimitStar = QueryInt("LimitStar");
			return base.Initialize();
		}
	}
}
