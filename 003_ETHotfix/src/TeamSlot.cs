namespace ETHotfix
{
	/// <summary>
	/// Team slot numbers: 201 charger, 301 army, 302 turret, 304 armor, as the slot lists give
	/// them.
	/// </summary>
	public static class TeamSlot
	{
		public const int EnergyCore = 1;
		public const int EnergyCore2 = 2;
		public const int DroneCore = 3;
		public const int Mech = 201;
		public const int Army = 301;
		public const int Armor = 304;
		public const int Turret = 302;
	}
}
