/*
 * Declares the loader for LodeSourceStoneConfig rows in "Lode/LodeSourceStoneConfig". Instance is
 * assigned only after base.EndInit returns, so it stays unset until then.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class LodeSourceStoneConfigCategory : LodeConfigCategory
    {
		public static LodeSourceStoneConfigCategory Instance;

		public override Type ConfigType { get { return typeof(LodeSourceStoneConfig); } }
		public override string ConfigFile { get { return "Lode/LodeSourceStoneConfig"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
