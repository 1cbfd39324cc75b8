/*
 * Four int positions for battle loading, each zero in a default struct.
 */
namespace ETHotfix
{
	public struct BattleLoadInfo
	{
		public int Wave;
		public int DetailIndex;
		public int Index;
		public int Time;
	}
}
