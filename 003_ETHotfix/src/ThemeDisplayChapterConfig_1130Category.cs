/*
 * Associates ThemeDisplayChapterConfig_1130 with "Theme/ThemeDisplayChapterConfig_1130". After
 * base.EndInit completes, this object becomes the static Instance, replacing any object assigned
 * by an earlier EndInit.
 */
namespace ETHotfix
{
    [ETModel.ConfigAttribute(-1073741568)]
	public class ThemeDisplayChapterConfig_1130Category: ThemeDisplayBaseChapterConfigCategory
	{
	    public static ThemeDisplayChapterConfig_1130Category Instance;
        
	    public override System.Type ConfigType => typeof(ThemeDisplayChapterConfig_1130);

        public override string ConfigFile => "Theme/ThemeDisplayChapterConfig_1130";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
		
#region 属性
		
#endregion
	}
}
