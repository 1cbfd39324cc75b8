/*
 * Looks up the collection's config by ID and returns false when it is missing or disabled, while
 * still handing back whatever config was found.
 */
using ETModel;

namespace ETHotfix
{
	public static class CollectionEnsExtension
    {
		public static bool CheckCollection(this CollectionEns self, out CollectionConfig config)
		{
			// 非法的配置
			config = CollectionConfigCategory.Instance.Get(self.ID);
			if (config == null || config.Disable)
            {
				return false;
			}

			return true;
		}
    }
}
