/*
 * Loads the legion boss table for the game server and looks up a boss row by difficulty, lowering
 * any value above MaxId to MaxId. EndInit publishes the category in Instance.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config((int)(AppType.GameServer))]
	public class LegionBossConfigCategory : ACategory<LegionBossConfig>
	{
		//获取关卡配置
		public LegionBossConfig GetConfig(int difficulty)
        {
			// Only the upper end is clamped. With MaxId 10, difficulty 15 gives row 10, while 0 or
			// a negative value is passed to Get unchanged.
			if (difficulty > MaxId)
            {
				difficulty = MaxId;
            }
			return this.Get(difficulty);
        }

		public static LegionBossConfigCategory Instance;

		public override System.Type ConfigType
		{
			get
			{
				return typeof(LegionBossConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Legion/LegionBossConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
