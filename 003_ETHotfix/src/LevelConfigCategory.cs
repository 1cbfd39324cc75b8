/*
 * Category for LevelConfig rows loaded from Chapters/LevelConfig; it registers as SingleTon and
 * sets the static Instance once base.EndInit() has run.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LevelConfigCategory: ACategory<LevelConfig>
	{
		public static LevelConfigCategory Instance;
	
		public override System.Type ConfigType { get { return typeof(LevelConfig);}}
			
		public override string ConfigFile { get { return "Chapters/LevelConfig"; } }
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
