/*
 * Registers the unit growth table, loaded from Unit/UnitGrowConfig as UnitGrowConfig rows, and
 * publishes itself through the static Instance once EndInit has run.
 */
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class UnitGrowConfigCategory : ACategory<UnitGrowConfig>
    {
        public static UnitGrowConfigCategory Instance;
        public override System.Type ConfigType
        {
            get
            {
                return typeof(UnitGrowConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "Unit/UnitGrowConfig";
            }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
