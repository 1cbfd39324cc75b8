/*
 * Variant of ThemeModule<T> that reads and writes its records through the Redis connection named
 * Common.
 */
namespace ETModel
{
    public abstract class DistThemeModule<T> : ThemeModule<T>, IThemeModule where T : ThemeModuleData
    {
        public override RedisProxyComponent Redis => ETModel.Redis.GetConnection("Common");
    }
}
