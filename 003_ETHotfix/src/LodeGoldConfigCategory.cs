/*
 * Category for LodeGoldConfig rows from Lode/LodeGoldConfig; it derives from LodeConfigCategory,
 * registers as SingleTon and sets the static Instance after base.EndInit().
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LodeGoldConfigCategory: LodeConfigCategory
	{
		public static LodeGoldConfigCategory Instance;
	
		public override System.Type ConfigType { get { return typeof(LodeGoldConfig);}}
			
		public override string ConfigFile { get { return "Lode/LodeGoldConfig"; } }
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
