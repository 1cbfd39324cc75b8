/*
 * Points the loader at the PowerChipScienceConfig file for PowerChipScienceConfig rows and
 * publishes the category in the static Instance once base.EndInit has finished.
 */
using ETModel;
using System;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class PowerChipScienceConfigCategory : ACategory<PowerChipScienceConfig>
    {
        public static PowerChipScienceConfigCategory Instance;
        public override Type ConfigType => typeof(PowerChipScienceConfig);
        public override string ConfigFile => "PowerChipScienceConfig";
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
