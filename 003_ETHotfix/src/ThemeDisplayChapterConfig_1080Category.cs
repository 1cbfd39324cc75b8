/*
 * Links ThemeDisplayChapterConfig_1080 entries with "Theme/ThemeDisplayChapterConfig_1080". The
 * base EndInit runs first and Instance is set afterwards, so a later EndInit on another instance
 * overwrites Instance.
 */
namespace ETHotfix
{
    [ETModel.ConfigAttribute(-1073741568)]
	public class ThemeDisplayChapterConfig_1080Category: ThemeDisplayBaseChapterConfigCategory
	{
	    public static ThemeDisplayChapterConfig_1080Category Instance;
        
	    public override System.Type ConfigType => typeof(ThemeDisplayChapterConfig_1080);

        public override string ConfigFile => "Theme/ThemeDisplayChapterConfig_1080";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
		
#region 属性
		
#endregion
	}
}
