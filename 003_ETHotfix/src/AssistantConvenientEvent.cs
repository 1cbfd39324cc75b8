/*
 * Sixteen consecutive codes from 0 to 15, so default(AssistantConvenientEvent) is NormalDraw.
 */
namespace ETHotfix
{
	public enum AssistantConvenientEvent
	{
		NormalDraw = 0,
		TimeDraw = 1,
		Friend = 2,
		PowerWorship = 3,
		TowerWorship = 4,
		ZoneDanWorship1 = 5,
		ZoneCupWorship = 6,
		Tower = 7,
		Gold = 8,
		Lode = 9,
		LegionDonate = 10,
		ArkLab = 11,
		CastlePeak = 12,
		Remnant = 13,
		Relic = 14,
		LadderWorship = 15,
	}
}
