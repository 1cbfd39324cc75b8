/*
 * Loads the second handbook table with no index beyond the base dictionary, and publishes itself
 * through the static Instance in EndInit.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class HandBookDataConfig2Category : ACategory<HandBookDataConfig2>
	{
		public static HandBookDataConfig2Category Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();

        }

        public override System.Type ConfigType { get { return typeof(HandBookDataConfig2); } }
        public override string ConfigFile { get { return "HandBookDataConfig2"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
