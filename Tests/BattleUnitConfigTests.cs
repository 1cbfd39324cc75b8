using ETHotfix;
using Xunit;

namespace Tests
{
	public class BattleUnitConfigTests
	{
		/// <summary>
		/// A summon's damage follows its master's attack kind: physical units give their Atn,
		/// magic ones their Int (the unit row's AtkType as the battle code names it).
		/// </summary>
		[Fact]
		public void SummonDamageTakesTheAttackOfTheUnitsKind()
		{
			var physical = new UnitConfig();
			physical.Build(new ETModel.DData("Id", 1, "AtkType", (int)ETModel.AtkType.Physics, "Atn", 120, "Int", 40));
			var magic = new UnitConfig();
			magic.Build(new ETModel.DData("Id", 2, "AtkType", (int)ETModel.AtkType.Magic, "Atn", 120, "Int", 40));

			Assert.Equal(120, physical.GetValue("SummonDamage").int_value);
			Assert.Equal(40, magic.GetValue("SummonDamage").int_value);
		}
	}
}
