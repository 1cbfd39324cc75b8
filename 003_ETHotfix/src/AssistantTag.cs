/*
 * Three assistant tabs numbered from 0; the default value is Convenient.
 */
namespace ETHotfix
{
	public enum AssistantTag
	{
		Convenient = 0,
		Challenge = 1,
		Shop = 2,
	}
}
