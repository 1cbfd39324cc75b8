/*
 * One equipment row for the home guard mode. A row is either base equipment (IsBaseEquip) or a
 * child that names a base row through Parent. HomeGuardEquipConfigCategory uses this split to
 * build its base and child lists. Each row carries an attribute name with a Fix64 value and a
 * second UpAttr name with its own Fix64 value, plus icon columns and the IsAll, Job and Behave
 * columns. As in the other rows, getters call Initialize first, so the columns are read once.
 */
using ETModel;

namespace ETHotfix
{
	public class HomeGuardEquipConfig: IConfig
	{
		protected int m_IconType;
		protected string m_Icon;
		protected bool m_IsBaseEquip;
		protected int m_Parent;
		protected string m_Attr;
		protected Fix64 m_AttrValue;
		protected string m_UpAttr;
		protected Fix64 m_UpAttrValue;
		protected bool m_IsAll;
		protected int m_Job;
		protected string m_Behave;

		public int IconType { get { Initialize(); return m_IconType; } protected set { m_IconType = value; } }
		public string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
		/// <summary>
		/// Base rows go to the category's base list and are never filed under their Parent value.
		/// </summary>
		public bool IsBaseEquip { get { Initialize(); return m_IsBaseEquip; } protected set { m_IsBaseEquip = value; } }
		public int Parent { get { Initialize(); return m_Parent; } protected set { m_Parent = value; } }
		public string Attr { get { Initialize(); return m_Attr; } protected set { m_Attr = value; } }
		public Fix64 AttrValue { get { Initialize(); return m_AttrValue; } protected set { m_AttrValue = value; } }
		public string UpAttr { get { Initialize(); return m_UpAttr; } protected set { m_UpAttr = value; } }
		public Fix64 UpAttrValue { get { Initialize(); return m_UpAttrValue; } protected set { m_UpAttrValue = value; } }
        public bool IsAll { get { Initialize(); return m_IsAll; } protected set { m_IsAll = value; } }
        public int Job { get { Initialize(); return m_Job; } protected set { m_Job = value; } }
		public string Behave { get { Initialize(); return m_Behave; } protected set { m_Behave = value; } }

		
		public HomeGuardEquipConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized ) 
			{
				return false;
			}
			
			this.IconType = QueryInt("IconType");
			this.Icon = QueryString("Icon");
			// Boolean columns are read with QueryBoolean. IsAll below uses the same reader.
			this.IsBaseEquip = QueryBoolean("IsBaseEquip");
			this.Parent = QueryInt("Parent");
			this.Attr = QueryString("Attr");
			this.AttrValue = QueryFix64("AttrValue");
			this.UpAttr = QueryString("UpAttr");
			this.UpAttrValue = QueryFix64("UpAttrValue");
			this.IsAll= QueryBoolean("IsAll");
			this.Job = QueryInt("Job");
			this.Behave= QueryString("Behave");
			
			return base.Initialize();
		}
	}
}
