/*
 * Three burden kinds numbered 1–3; none equals the default 0.
 */
namespace ETHotfix
{
	public enum BossRiseBattleBurdenType
	{
		Player = 1,
		Race = 2,
		Boss = 3,
	}
}
