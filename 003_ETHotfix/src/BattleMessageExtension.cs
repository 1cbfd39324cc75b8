using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Level chapters of the battle modes that the battle fields look their levels up in.
	/// </summary>
	public static class BattleMessageExtension
	{
		/// <summary>
		/// The single challenge's waves lie in the ChallengeSingle chapter, as the team challenge's
		/// levels lie in the Challenge chapter (ChallengeBattleField.LevelType).
		/// </summary>
		public const int ChallengeDungeonInfoID = (int)LevelType.ChallengeSingle;
	}
}
