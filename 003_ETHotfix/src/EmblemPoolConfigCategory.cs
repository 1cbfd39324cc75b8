/*
 * Loads the emblem pool table and buckets its rows into EmblemPoolGroupConfig objects by their
 * Group value, then hands out a bucket by quality and type.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;

    using ETModel;

    [Config(-1073741568)]
    public class EmblemPoolConfigCategory : ACategory<EmblemPoolConfig>
    {
        private Dictionary<int, EmblemPoolGroupConfig> m_Groups;
        public static EmblemPoolConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, EmblemPoolGroupConfig>();
            dict.Foreach(key =>
            {
                var value = dict[key];
                if (!m_Groups.ContainsKey(value.Group))
                {
                    // The first row seen for a Group creates the bucket; return skips the append
                    // below so that row is not added twice.
                    m_Groups.Add(value.Group, EmblemPoolGroupConfig.Create(value));
                    return;
                }
                m_Groups[value.Group].AddConfig(value);
            });
        }

        public EmblemPoolGroupConfig GetConfig(int quality, int type = 0)
        {
            // Group keys put type in the tens digit: type 1 with quality 3 looks up 13, and the
            // default type 0 looks up the quality itself. Returns null when no group has that key.
            quality = type * 10 + quality;
            if (m_Groups.TryGetValue(quality, out var groupConfigs))
            {
                return groupConfigs;
            }

            return null;
        }

        #region 实现接口
        public override Type ConfigType => typeof(EmblemPoolConfig);

        public override string ConfigFile => "Emblem/EmblemPoolConfig";
        #endregion 实现接口

        public override void EndInit()
        {
            base.EndInit();
            EmblemPoolConfigCategory.Instance = this;
        }
    }
}
