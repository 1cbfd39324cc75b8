/*
 * Registers a theme category whose records are ThemeHeroGradeConfig_1126, read from its own Theme
 * path. EndInit then publishes the category as the static Instance after the base has finished.
 */
using System;
using Newtonsoft.Json;

// 此文件为机器生成，请勿直接修改其内容

namespace ETHotfix
{
    [ETModel.ConfigAttribute(-1073741568)]
	public class ThemeHeroGradeConfig_1126Category: ThemeConfigCategory
	{
		public static ThemeHeroGradeConfig_1126Category Instance;

		public override Type ConfigType { get { return typeof(ThemeHeroGradeConfig_1126); } }
		public override string ConfigFile { get { return "Theme/ThemeHeroGradeConfig_1126"; } }
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
