namespace ETModel
{
	/// <summary>
	/// A unit's site in the battle line (UnitData.Site): Front is the land row (1) and RearUp the
	/// air row (2) that a unit lifted into the air moves to.
	/// </summary>
	public static class UnitPosition
	{
		public const int Front = 1;
		public const int RearUp = 2;
	}
}
