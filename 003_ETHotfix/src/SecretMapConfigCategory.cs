/*
 * Registers the SecretMapConfig table as a config category and, once base loading finishes in
 * EndInit, publishes it through the static Instance.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SecretMapConfigCategory : ACategory<SecretMapConfig>
    {
        public static SecretMapConfigCategory Instance;
        
        #region resolver

        public override Type ConfigType => typeof(SecretMapConfig);

        public override string ConfigFile => nameof(SecretMapConfig);

        public override void EndInit()
        {
            base.EndInit();

            Instance = this;
        }

        #endregion
    }
}
