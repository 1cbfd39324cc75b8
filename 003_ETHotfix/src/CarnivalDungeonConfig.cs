/*
 * Theme row adding a damage threshold and a degree increase for the carnival dungeon.
 */
namespace ETHotfix
{
	public class CarnivalDungeonConfig : ThemeConfig
	{
		public virtual long Damage { get; protected set; }
		public virtual int AddDegree { get; protected set; }
	}
}
