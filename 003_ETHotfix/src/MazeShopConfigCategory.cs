/*
 * Declares a shop category with MazeShopConfig rows read from the Shop/MazeShopConfig path. It
 * sets its static Instance after base.EndInit() completes.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class MazeShopConfigCategory : PlayShopConfigCategory
	{
		public static MazeShopConfigCategory Instance;
		public override Type ConfigType {get {return typeof(MazeShopConfig);}}
		public override string ConfigFile {get {return "Shop/MazeShopConfig";}}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
