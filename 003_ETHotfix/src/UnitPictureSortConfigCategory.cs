/*
 * Loads UnitPictureSortConfig entries from Unit/UnitPictureSortConfig and publishes itself through
 * the static Instance field when initialization ends.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class UnitPictureSortConfigCategory : ETModel.ACategory<UnitPictureSortConfig>
	{
		public static UnitPictureSortConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (UnitPictureSortConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Unit/UnitPictureSortConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// This runs after base.EndInit, so if that call throws, Instance is not pointed at
			// this category.
			Instance = this;
		}
	}
}
