/*
 * Declares the loader for LodeUnitExpConfig rows from "Lode/LodeUnitExpConfig". EndInit completes
 * the base setup, then stores this object in the static Instance.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class LodeUnitExpConfigCategory : LodeConfigCategory
    {
		public static LodeUnitExpConfigCategory Instance;

		public override Type ConfigType { get { return typeof(LodeUnitExpConfig); } }
		public override string ConfigFile { get { return "Lode/LodeUnitExpConfig"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
