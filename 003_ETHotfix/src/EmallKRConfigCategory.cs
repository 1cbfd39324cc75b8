/*
 * Registers EmallKRConfigCategory, which reuses EmallConfigCategory but points it at
 * Cluster/Config/EmallKRConfig with EmallKRConfig rows and publishes Instance after base.EndInit.
 */
using ETModel;

namespace ETHotfix
{
    [Config(4095)]
    public class EmallKRConfigCategory : EmallConfigCategory
    {
        public static EmallKRConfigCategory Instance;
        public override System.Type ConfigType => typeof(EmallKRConfig);
        public override string ConfigFile => "Cluster/Config/EmallKRConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
