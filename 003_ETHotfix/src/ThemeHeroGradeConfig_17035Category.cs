/*
 * Declares only a category. It names ThemeHeroGradeConfig_17035 as its row type along with that
 * type's resource path. After base.EndInit finishes, it stores itself in the static Instance,
 * which is null until then.
 */
namespace ETHotfix
{
    [ETModel.Config(-1073741568)]
    public class ThemeHeroGradeConfig_17035Category : ThemeConfigCategory
    {
        public static ThemeHeroGradeConfig_17035Category Instance;

        public override System.Type ConfigType
        {
            get
            {
                return typeof(ThemeHeroGradeConfig_17035);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Theme/ThemeHeroGradeConfig_17035";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
