namespace ETHotfix
{
	/// <summary>
	/// The hook battle keeps its battle type and state as ints; these read them back as the enums.
	/// </summary>
	public static class BattleEnumExtension
	{
		public static BattleType AsBattleType(this int value)
		{
			return (BattleType)value;
		}

		public static BattleState AsBattleState(this int value)
		{
			return (BattleState)value;
		}
	}
}
