/*
 * Holds one row of the attribute power table: an attribute name, its Fix64 power, and four flags
 * saying which unit kinds the attribute applies to. Every public getter calls Initialize before
 * reading, so the fields are filled from the row's columns on first access.
 */
namespace ETHotfix
{
	public class AttrPowerConfig : ETModel.IConfig
	{
		protected string m_Attr;
		protected Fix64 m_Power;
		protected bool m_Armor;
		protected bool m_Army;
		protected bool m_Turret;
		protected bool m_Hero;

		public string Attr { get { Initialize(); return m_Attr; } protected set { m_Attr = value; } }
		public Fix64 Power { get { Initialize(); return m_Power; } protected set { m_Power = value; } }
		public bool Armor { get { Initialize(); return m_Armor; } protected set { m_Armor = value; } }
		public bool Army { get { Initialize(); return m_Army; } protected set { m_Army = value; } }
		public bool Turret { get { Initialize(); return m_Turret; } protected set { m_Turret = value; } }
		public bool Hero { get { Initialize(); return m_Hero; } protected set { m_Hero = value; } }
		public AttrPowerConfig() { m_HasBonus = false; }
		public override bool Initialize()
		{
			// Once m_Initialized is set this returns false without querying again. The protected
			// setters write the fields directly and do not call Initialize, so filling them here
			// does not recurse.
			if (m_Initialized) { return false; }
			Attr = QueryString("Attr");
			Power = QueryFix64("Power");
			Armor = QueryBoolean("Armor");
			Army = QueryBoolean("Army");
			Turret = QueryBoolean("Turret");
			Hero = QueryBoolean("Hero");
			return base.Initialize();
		}
	}
}
