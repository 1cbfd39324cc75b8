/*
 * Void callback that receives the CoolDownInfo whose cooldown completed.
 */
namespace ETHotfix
{
	public delegate void CoolDownComplete(CoolDownInfo coolDownInfo);
}
