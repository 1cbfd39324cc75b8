/*
 * Typed lookup of one config entry. It never throws: it returns default(T) when T has no category,
 * or when the id is absent or holds another type.
 */
using ETModel;

namespace ETHotfix
{
    public static partial class ConfigComponentHelper
    {
        public static T Get<T>(this ConfigComponent self, int id) where T : IConfig
        {
            if (!self.AllConfig.TryGetValue(typeof(T), out ACategory category))
            {
                return default(T);
            }
            var c = category.TryGet(id);
            if (c != null && c is T)
            {
                return (T)c;
            }
            return default(T);
        }
	}
}
