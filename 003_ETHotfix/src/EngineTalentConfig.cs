/*
 * Holds one engine-talent point read from a config row, with its icon, layout, prerequisites,
 * level caps, per-level cost and attribute tables. Each property getter calls Initialize first, so
 * the first read of any property fills every backing field from the row. The setters are
 * protected, so values come only from Initialize. GetAttrInfos and GetAttrInfosZero turn the three
 * parallel attribute arrays into AttrInfo lists. CheckUp and CheckMaterial return a message key
 * when an upgrade is blocked, or null when it may go ahead.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class EngineTalentConfig: IConfig
	{
		public const int StartPoint = 1;
		/// <summary>
		/// Backing field read by the getter only after Initialize has run; every property below
		/// follows the same pattern.
		/// </summary>
		protected int m_Icon;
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
		 protected int m_Arrange;
		public int Arrange
		{
			get
			{
				this.Initialize();
				return this.m_Arrange;
			}
			protected set
			{
				this.m_Arrange = value;
			}
		 }
		 protected int[] m_FrontPoint;
		public int[] FrontPoint
		{
			get
			{
				this.Initialize();
				return this.m_FrontPoint;
			}
			protected set
			{
				this.m_FrontPoint = value;
			}
		 }
		 protected int m_FrontLevel;
		public int FrontLevel
		{
			get
			{
				this.Initialize();
				return this.m_FrontLevel;
			}
			protected set
			{
				this.m_FrontLevel = value;
			}
		 }
		 protected int m_AllLevel;
		public int AllLevel
		{
			get
			{
				this.Initialize();
				return this.m_AllLevel;
			}
			protected set
			{
				this.m_AllLevel = value;
			}
		 }
		 protected int m_MaxLevel;
		public int MaxLevel
		{
			get
			{
				this.Initialize();
				return this.m_MaxLevel;
			}
			protected set
			{
				this.m_MaxLevel = value;
			}
		 }
		 protected int[] m_Cost;
		public int[] Cost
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
		 protected string[] m_Attrs;
		public string[] Attrs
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
		 protected Fix64[] m_AttrValues;
		public Fix64[] AttrValues
		{
			get
			{
				this.Initialize();
				return this.m_AttrValues;
			}
			protected set
			{
				this.m_AttrValues = value;
			}
		 }
		 protected Fix64[] m_AddValues;
		public Fix64[] AddValues
		{
			get
			{
				this.Initialize();
				return this.m_AddValues;
			}
			protected set
			{
				this.m_AddValues = value;
			}
		 }
		/// <summary>
		/// Level 1 yields the base values and each further level adds AddValues[i] once. For
		/// example, AttrValues 10, AddValues 2 and level 3 give 10 + 2 * 2 = 14. A level of 0 or
		/// less returns an empty list. AttrValues and AddValues are indexed by Attrs' positions, so
		/// both must be at least as long as Attrs.
		/// </summary>
		public List<AttrInfo> GetAttrInfos(int level)
		{
			List<AttrInfo> list = new List<AttrInfo>();
			if (level > 0)
			{
				for (int i = 0; i < Attrs.Length; i++)
				{
					string key = Attrs[i];
					Fix64 value = AttrValues[i] + (level - 1) * AddValues[i];
					list.Add(AttrInfo.New(key, value, 0));
				}
			}
			return list;
		}
		/// <summary>
		/// Same keys as GetAttrInfos, each with value 0, whatever the level.
		/// </summary>
		public List<AttrInfo> GetAttrInfosZero()
		{
			List<AttrInfo> list = new List<AttrInfo>();
			for (int i = 0; i < Attrs.Length; i++)
			{
				string key = Attrs[i];
				list.Add(AttrInfo.New(key, 0, 0));
			}
			return list;
		}
		/// <summary>
		/// Checks run in a fixed order: prerequisites, then total talent level, then the cap, and
		/// the first failure's key is returned. The prerequisite passes if any single FrontPoint
		/// has reached FrontLevel, not all of them. Reading FrontLevel on the first line triggers
		/// Initialize, so m_MaxLevel is already loaded when it is read directly below. Only a level
		/// exactly equal to MaxLevel is reported as capped.
		/// </summary>
		public string CheckUp(Player player)
		{
			if (FrontLevel > 0 && FrontPoint != null && FrontPoint.Length != 0)
			{
				bool flag = false;
				int[] frontPoint = FrontPoint;
				for (int i = 0; i < frontPoint.Length; i++)
				{
					int pointID = frontPoint[i];
					if (player.EngineTalentInfo.GetLevel(pointID) >= FrontLevel)
					{
						flag = true;
					}
				}
				if (!flag)
				{
					return "EngineTalent_NoFrontLevel";
				}
			}
			if (AllLevel > 0 && player.EngineTalentInfo.Level < AllLevel)
			{
				return "EngineTalent_NoAllLevel";
			}
			if (m_MaxLevel == player.EngineTalentInfo.GetLevel(base.Id))
			{
				return "EngineTalent_MaxLevel";
			}
			return null;
		}
		/// <summary>
		/// lv indexes Cost directly, so it must lie within Cost's bounds. It is compared with the
		/// player's count of item 1052.
		/// </summary>
		public string CheckMaterial(Player player, int lv)
		{
			long itemNum = player.GetItemNum(1052);
			if (itemNum < Cost[lv])
			{
				return "NotEnough_Item";
			}
			return null;
		}
		public EngineTalentConfig()
		{
			this.m_HasBonus = false;
		}
		/// <summary>
		/// Returns false without reloading once m_Initialized is set. Otherwise it fills each field
		/// through its setter, and returns whatever base.Initialize returns.
		/// </summary>
		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			this.Icon = base.QueryInt("Icon");
			this.Arrange = base.QueryInt("Arrange");
			this.FrontPoint = base.QueryIntArrayS("FrontPoint");
			this.FrontLevel = base.QueryInt("FrontLevel");
			this.AllLevel = base.QueryInt("AllLevel");
			this.MaxLevel = base.QueryInt("MaxLevel");
			this.Cost = base.QueryIntArrayS("Cost");
			this.Attrs = base.QueryStringArrayS("Attrs");
			this.AttrValues = base.QueryFix64ArrayS("AttrValues");
			this.AddValues = base.QueryFix64ArrayS("AddValues");
			return base.Initialize();
		}
	}
}
