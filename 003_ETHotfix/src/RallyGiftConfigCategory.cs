/*
 * Declares only a category, built on ThemeConfigCategory. It stores itself as the static Instance
 * after EndInit and maps to RallyGiftConfig rows through the name Theme/RallyGiftConfig.
 */
namespace ETHotfix
{
    using ETModel;
    using Fix64 = global::Fix64;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(-1073741568)]
	public partial class RallyGiftConfigCategory : ThemeConfigCategory
	{
		public static RallyGiftConfigCategory Instance;

		public override void EndInit()
		{
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(RallyGiftConfig); } }

        public override string ConfigFile { get { return "Theme/RallyGiftConfig"; } }
    }
}
