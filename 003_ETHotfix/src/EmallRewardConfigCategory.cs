/*
 * Indexes EmallRewardConfig rows by GiftId after loading and publishes itself as Instance when
 * initialization ends, so GetConfig can map a gift id to its reward row.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config(4095)]
	public class EmallRewardConfigCategory : ACategory<EmallRewardConfig>
	{
		protected Dictionary<string, EmallRewardConfig> m_Configs;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Configs = new Dictionary<string, EmallRewardConfig>();
            foreach (var config in dict.Values)
            {
                // Reading GiftId triggers the row's lazy Initialize; Dictionary.Add throws on a
                // repeated or null GiftId.
                m_Configs.Add(config.GiftId, config);
            }
        }

        public EmallRewardConfig GetConfig(string key)
        {
            // A null or empty key returns null before any lookup.
            if(string.IsNullOrEmpty(key))
                return null;
            return m_Configs.GetValue(key);
        }

        public override System.Type ConfigType { get { return typeof(EmallRewardConfig); } }

        public override string ConfigFile { get { return "Cluster/Config/EmallRewardConfig"; } }

		public static EmallRewardConfigCategory Instance = null;

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }
}
