/*
 * Registers the category for ChargeBuffConfig rows, reporting that type and its file name and
 * publishing itself through the static Instance after base.EndInit.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ChargeBuffConfigCategory : ACategory<ChargeBuffConfig>
	{
		public static ChargeBuffConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof (ChargeBuffConfig);} }

		public override string ConfigFile { get { return "ChargeBuffConfig";} }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
