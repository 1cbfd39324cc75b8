/*
 * Registers RallyRushTaskConfig rows, loaded from Theme/RallyRushTaskConfig, as a theme task
 * category for all server types, and publishes the category through the static Instance once
 * EndInit finishes.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(AppType.AllServer)]
	public class RallyRushTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static RallyRushTaskConfigCategory Instance;
        public override Type ConfigType => typeof(RallyRushTaskConfig);
		public override string ConfigFile => "Theme/RallyRushTaskConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
