/*
 * Pity counter for the diamond theme draw pool: DiamondTotalTimes counts draws,
 * DiamondNextGuardTimes is the total at which the guard triggers, and each reset rolls a new gap
 * from a config range chosen by how many resets came before.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public static class DrawInfoExtension
    {
        public static bool GetAccuRaceNormal(this DrawInfo self)
        {
            return self.GetBoolean("p37");
        }

        public static void SetAccuRaceNormal(this DrawInfo self, bool value)
        {
            self.SetBoolean("p37", value);
        }

        /// <summary>
        /// 获取当前主题卡池钻石垫刀数量
        /// </summary>
        public static int GetDiamondGuardTimes(this DrawInfo self)
        {
            // The getter writes state: before any reset, the first threshold is rolled once and
            // kept.
            if (self.DiamondDrawTimes <= 0 && self.DiamondNextGuardTimes <= 0)
            {
                self.DiamondNextGuardTimes = RandomX.I.Select(CommonConfig.ThemeDrawDiamondFirst[0], CommonConfig.ThemeDrawDiamondFirst[1]);
            }
            return self.DiamondNextGuardTimes;
        }

        /// <summary>
        /// 重置当前主题卡池钻石垫刀数量
        /// </summary>
        public static void ResetDiamondGuardTimes(this DrawInfo self)
        {
            // The count rises before the branch, so the first reset from 0 uses the Second range
            // and later ones the Normal range.
            self.DiamondDrawTimes += 1;
            int rand = 0;
            if (self.DiamondDrawTimes <= 0 && self.DiamondNextGuardTimes <= 0)
            {
                rand += RandomX.I.Select(CommonConfig.ThemeDrawDiamondFirst[0], CommonConfig.ThemeDrawDiamondFirst[1]);
            }
            else if (self.DiamondDrawTimes == 1)
            {
                rand += RandomX.I.Select(CommonConfig.ThemeDrawDiamondSecond[0], CommonConfig.ThemeDrawDiamondSecond[1]);
            }
            else
            {
                rand += RandomX.I.Select(CommonConfig.ThemeDrawDiamondNormal[0], CommonConfig.ThemeDrawDiamondNormal[1]);
            }
            // The threshold is relative to the current total: total 40 and a roll of 25 set the
            // next guard at 65.
            self.DiamondNextGuardTimes = self.DiamondTotalTimes + rand;
        }

        public static void AddDiamondTotalTimes(this DrawInfo self, int times = 1)
        {
            self.DiamondTotalTimes += times;
        }

        /// <summary>
        /// 是否达到垫刀次数
        /// </summary>
        public static bool CheckDiamondGuard(this DrawInfo self)
        {
            return self.DiamondTotalTimes >= self.GetDiamondGuardTimes();
        }
    }
}
