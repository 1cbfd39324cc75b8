/*
 * Node kinds run consecutively from 0 to 26. A second block from 90 to 94 reuses the names of
 * 20–23 with an Item suffix, plus a second guarden item at 94. Random sits alone at 99, and 27–89
 * and 95–98 are unused.
 */
namespace ETHotfix
{
	public enum DiceMapNodeType
	{
		None = 0,
		Start = 1,
		Exp = 2,
		Coin = 3,
		Box = 4,
		Barracks = 5,
		Mine = 6,
		Mystery = 7,
		Turntable = 8,
		Pvp = 9,
		Shop = 10,
		Rush = 11,
		Collect = 12,
		RandomGo = 13,
		Diamond = 14,
		Treasure = 15,
		Match = 16,
		MatchBroken = 17,
		GuardenSite = 18,
		Guarden = 19,
		Match_Diamond = 20,
		Match_Gold = 21,
		Match_Emblem = 22,
		MatchBroken_Guarden = 23,
		MonsterSite = 24,
		EliteMonsterSite = 25,
		Coin2 = 26,
		Match_DiamondItem = 90,
		Match_GoldItem = 91,
		Match_EmblemItem = 92,
		MatchBroken_GuardenItem = 93,
		MatchBroken_GuardenItem2 = 94,
		Random = 99,
	}
}
