/*
 * Label codes stored in RankConfig.Label. RankConfigCategory lists rank ids under each label and
 * skips None. The class also holds two leaderboard codes and a RefreshInterval value of 20.
 */
using System.Runtime.CompilerServices;

namespace ETHotfix
{
	public class RankLabel
	{
		public const int None = 0;
		public const int Play = 1;
		public const int Hero = 2;
		public const int RaceTower = 3;
		public const int Zone = 4;
		public const int Luck = 5;
		public const int ZLuck = 6;
		public const int Abyss = 7;
		public const int DistWildRoar = 8;
		public const int ZoneWildRoar = 9;
		public const int DailyBoss = 10;
		public const int ChallengeDungeon = 11;
		public const int JobTrial = 12;

		public const int LeaderBoardDist = 1001;
		public const int LeaderBoardZone = 1002;
		public const int RefreshInterval = 20;
	}
}
