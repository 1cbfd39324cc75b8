/*
 * Relay battle theme that reuses all BossRiseBattle behaviour without change.
 */
namespace ETHotfix
{
	public class Theme_BossRelayBattle : Theme_BossRiseBattle
	{

	}
}
