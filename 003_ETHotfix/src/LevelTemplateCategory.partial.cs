/*
 * Registers the level template table, loaded from Chapters/LevelTemplate as rows of type
 * LevelTemplate. The loaded category is exposed through Instance once EndInit has run.
 */
namespace ETHotfix
{
    [Config(AsArray = true)]
    public class LevelTemplateCategory : ACategory<LevelTemplate>
    {
        public static LevelTemplateCategory Instance;

        public override System.Type ConfigType
        {
            get
            {
                return typeof(LevelTemplate);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Chapters/LevelTemplate";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
