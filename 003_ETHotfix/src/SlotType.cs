namespace ETHotfix
{
	/// <summary>
	/// Team slot numbers: 101 first hero, 201 dark force, 301 guard, 302 artillery, 304 boat, 501
	/// assisted.
	/// </summary>
	public static class SlotType
	{
		public const int Assisted = 501;
		public const int DarkForce = 201;
		public const int Guard = 301;
		public const int Boat = 304;
		public const int Artillery = 302;
		public const int Heros = 101;
	}
}
