/*
 * Registers the legion red packet random table for the game server, with
 * LegionRedPacketRandomConfig as its row type and Legion/LegionRedPacketRandomConfig as its file,
 * and EndInit publishes the loaded category in the static Instance.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config((int)(AppType.GameServer))]
	public class LegionRedPacketRandomConfigCategory : ACategory<LegionRedPacketRandomConfig>
	{
		public static LegionRedPacketRandomConfigCategory Instance;

		public override System.Type ConfigType
		{
			get
			{
				return typeof(LegionRedPacketRandomConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Legion/LegionRedPacketRandomConfig";
			}
		}

		public override void EndInit()
		{
			// base.EndInit runs first, so Instance is assigned only after the base step returns.
			base.EndInit();
			Instance = this;
		}
	}
}
