/*
 * Indexes the attribute power rows after loading into a flat attribute-to-power map and, per unit
 * kind, a list of (Attr, Power) pairs whose flag is set. A row with several flags is added to
 * several lists. EndInit publishes the category through the static Instance.
 */
using System.Collections.Generic; using System;
namespace ETHotfix
{
	[ETModel.Config(ConfigLocation.Server)]
	public class AttrPowerConfigCategory : ETModel.ACategory<AttrPowerConfig>
	{
		private Dictionary<string, Fix64> m_AttrPowers;
		private Dictionary<UnitType, List<(string Attr, Fix64 Power)>> m_Attrs;
		public static AttrPowerConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			// All four lists are created up front, so the flag checks below can index m_Attrs
			// without a key check.
			m_Attrs = new Dictionary<UnitType, List<(string Attr, Fix64 Power)>> { { UnitType.Armor, new List<(string Attr, Fix64 Power)>() }, { UnitType.Army, new List<(string Attr, Fix64 Power)>() }, { UnitType.Turret, new List<(string Attr, Fix64 Power)>() }, { UnitType.Hero, new List<(string Attr, Fix64 Power)>() } };
			m_AttrPowers = new Dictionary<string, Fix64>();
			dict.Foreach((key) =>
			{
				var item = dict[key];
				if (item.Armor) { m_Attrs[UnitType.Armor].Add((item.Attr, item.Power)); }
				if (item.Army) { m_Attrs[UnitType.Army].Add((item.Attr, item.Power)); }
				if (item.Turret) { m_Attrs[UnitType.Turret].Add((item.Attr, item.Power)); }
				if (item.Hero) { m_Attrs[UnitType.Hero].Add((item.Attr, item.Power)); }
				// If two rows share an Attr name, the row visited later overwrites the power here,
				// while both stay in the per-kind lists.
				m_AttrPowers[item.Attr] = item.Power;
			});
		}

		public List<(string Attr, Fix64 Power)> GetAttrs(UnitType unitType)
		{
			// Hero types are checked first through IsHero. Single shares the Army list, and any
			// other type returns null, so callers must check. The shared list itself is returned,
			// not a copy.
			if (unitType.IsHero()) { return m_Attrs[UnitType.Hero]; }
			if (unitType == UnitType.Armor) { return m_Attrs[UnitType.Armor]; }
			if (unitType == UnitType.Turret) { return m_Attrs[UnitType.Turret]; }
			if (unitType == UnitType.Army || unitType == UnitType.Single) { return m_Attrs[UnitType.Army]; }
			return null;
		}

		public Fix64 GetAttrPower(string attr)
		{
			if (m_AttrPowers.TryGetValue(attr, out var value)) { return value; }
			// An unknown attribute name counts as zero power.
			return 0L;
		}

		public override Type ConfigType => typeof(AttrPowerConfig);

		public override string ConfigFile => "Attr/AttrPowerConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
