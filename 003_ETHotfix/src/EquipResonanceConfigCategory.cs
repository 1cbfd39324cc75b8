/*
 * Maps a unit key to a resonance group through the loaded table, whose rows each carry only a
 * lazily read Group column; Instance is published after base EndInit.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class EquipResonanceConfigCategory: ACategory<EquipResonanceConfig>
	{
		public static EquipResonanceConfigCategory Instance;
		public int GetEquipResonanceGroup(int unit)
		{
			var c = Get(unit);
			if (c != null)
			{
				return c.Group;
			}
			// Unknown units fall back to the group of whichever row the base class's GetMax
			// returns, so they still get a group.
			return GetMax().Group;
		}
		public override Type ConfigType => typeof(EquipResonanceConfig);
		public override string ConfigFile => "Equip/EquipResonanceConfig";
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class EquipResonanceConfig : IConfig
	{
		protected int m_Group;
		public int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public EquipResonanceConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			return base.Initialize();
		}
	}
}
