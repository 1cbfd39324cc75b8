using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Instance is assigned after base.EndInit, so it is only visible once the category is fully
	/// built.
	/// </summary>
	[ConfigAttribute(AppType.AllServer)]
	public class RallySignConfigCategory : ThemeConfigCategory
	{
		public static RallySignConfigCategory Instance;
        public override Type ConfigType => typeof(RallySignConfig);
		public override string ConfigFile => "Theme/RallySignConfig";
		
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
