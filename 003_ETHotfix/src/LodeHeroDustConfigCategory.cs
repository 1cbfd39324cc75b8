/*
 * Declares the loader for LodeHeroDustConfig rows from "Lode/LodeHeroDustConfig". EndInit runs the
 * base setup before publishing this object as the static Instance.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class LodeHeroDustConfigCategory : LodeConfigCategory
    {
		public static LodeHeroDustConfigCategory Instance;

		public override Type ConfigType { get { return typeof(LodeHeroDustConfig); } }
		public override string ConfigFile { get { return "Lode/LodeHeroDustConfig"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
