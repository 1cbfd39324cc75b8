/*
 * A pooled reward entry. Create takes an instance from the Pool base through Take(true) and
 * overwrites all five fields, so a reused instance carries nothing over from its last use.
 */
using ETModel;

namespace ETHotfix
{
    public class HandBookRewordInfo: Pool<HandBookRewordInfo>
    {
        public int Type;
        public string Path;
        public int ConfigId;

        public int Value1;
        public int Value2;

        public static HandBookRewordInfo Create(int type, string path, int config, int value1, int value2) 
        {
            var info = Take(true);
            info.Type = type;
            info.Path = path;
            info.ConfigId = config;
            info.Value1 = value1;
            info.Value2 = value2;

            return info;
        }
    }
}
