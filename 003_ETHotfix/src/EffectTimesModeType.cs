namespace ETHotfix
{
	/// <summary>
	/// How BattleData.UpdateSkillEffectTimes counts an effect: the value is the effect times added.
	/// Not fixed by any file: Add is 1, the default one-more count of UpdateSkillEffectTimes.
	/// </summary>
	public static class EffectTimesModeType
	{
		public const int Add = 1;
	}
}
