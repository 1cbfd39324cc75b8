/*
 * Delegate type for an async buff handler, taking the buff data and an add/remove flag.
 */
using ETModel;

namespace ETHotfix
{
	public delegate ETVoid AsyncExecuteBuff(BuffData buffData, bool isAdd);
}
