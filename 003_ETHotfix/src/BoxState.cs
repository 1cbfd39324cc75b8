/*
 * Three box states from 0; a default value reads as Close.
 */
namespace ETHotfix
{
	public enum BoxState
	{
		Close = 0,
		Open = 1,
		Received = 2,
	}
}
