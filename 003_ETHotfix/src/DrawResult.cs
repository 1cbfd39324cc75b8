/*
 * Five int fields from one draw, each zero in a default struct.
 */
namespace ETHotfix
{
	public struct DrawResult
	{
		public int GuardNormal;
		public int GuardSpecial;
		public int OrangeSSS;
		public int Dimming;
		public int OrangeSS;
	}
}
