namespace ETModel
{
	/// <summary>
	/// The kinds of battle statistic a unit collects, as DamageCountComponent numbers them: damage
	/// dealt (0), damage suffered (1) and healing done (2).
	/// </summary>
	public static class CollectBattleInfo
	{
		public const int Damage = 0;
		public const int Suffer = 1;
		public const int Cure = 2;
	}
}
