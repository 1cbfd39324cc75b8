/*
 * Registers the challenge-dungeon debuff table, whose rows each hold one Fix64 array read lazily
 * from the Values column the first time Values is accessed. The category publishes itself as
 * Instance after base.EndInit.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ChallengeDungeonDebuffConfigCategory : ACategory<ChallengeDungeonDebuffConfig>
	{
		public static ChallengeDungeonDebuffConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof (ChallengeDungeonDebuffConfig);} }

		public override string ConfigFile { get { return "ChallengeDungeonDebuffConfig";} }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ChallengeDungeonDebuffConfig : IConfig
	{
		protected Fix64[] m_Values;

		public Fix64[] Values { get { Initialize(); return m_Values; } protected set { m_Values = value; } }

		public ChallengeDungeonDebuffConfig()
		{
			// False here because these rows have no bonus columns.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Values = QueryFix64ArrayS("Values");
			
			return base.Initialize();
		}
	}
}
