/*
 * Three match event kinds from 0; the default value is Normal.
 */
namespace ETHotfix
{
	public enum DiceMapMatchEventType
	{
		Normal = 0,
		Bomb = 1,
		Occupation = 2,
	}
}
