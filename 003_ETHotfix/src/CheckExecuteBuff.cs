/*
 * Delegate type for a buff check that returns true or false for an add/remove.
 */
namespace ETHotfix
{
	public delegate bool CheckExecuteBuff(BuffData buffData, bool isAdd);
}
