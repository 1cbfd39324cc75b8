/*
 * Base for theme modules whose records live on the "Cross" Redis connection. The connection is
 * looked up on each access.
 */
namespace ETModel
{
    public abstract class ZoneThemeModule<T> : ThemeModule<T>, IZoneThemeModule where T : ThemeModuleData
    {
        public override RedisProxyComponent Redis => ETModel.Redis.GetConnection("Cross");
    }
}
