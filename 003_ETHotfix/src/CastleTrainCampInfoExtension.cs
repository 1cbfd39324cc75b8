/*
 * Resets and purchase accounting for a castle training camp. ExtraSnatchTimes is the number of
 * bought battles: it raises the snatch cap, picks the next price and limits further buying, and
 * UpdateDaily zeroes it, while UpdateWeek clears service, camp and any running training.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public static class CastleTrainCampInfoExtension
    {
        public static void UpdateDaily(this CastleTrainCampInfo self)
        {
            self.SnatchTimes = 0;
            self.ExtraSnatchTimes = 0;
            self.Lossless = false;
        }
        
        public static void UpdateWeek(this CastleTrainCampInfo self)
        {
            self.Service = 0;
            self.Camp = 0;
            self.CampTransferTimes = 0;
            self.StopTrain();
        }

        /// <summary>
        /// 获得最大可抢夺次数，包含额外次数
        /// </summary>
        public static int GetMaxSnatchTimes(this CastleTrainCampInfo self) => 1 + self.ExtraSnatchTimes;

        public static void StopTrain(this CastleTrainCampInfo self)
        {
            // Only a running training (Time above 0) is cleared, so repeat calls change nothing.
            if (self.Time > 0)
            {
                self.Time = 0;
                self.Seat = 0;
                self.Addition = 0;
                self.IsDouble = false;
                self.IsVip = false;
            }
        }

        public static int GetService(this CastleTrainCampInfo self, World world = null)
        {
            int service = self.Service;
            // A stored positive Service wins; after the weekly reset sets it to 0 the value comes
            // from AreaTrainConfig by domain level, with GameWorld.I when no world is given.
            if (service > 0) return service;
            return AreaTrainConfig.GetService(self.Domain.Level, world ?? GameWorld.I);
        }

        /// <summary>
        /// 获取可转阵营次数
        /// </summary>
        public static int GetMaxChangeCampNum(this CastleTrainCampInfo self) => 2;

        /// <summary>
        /// 获得阵营管辖等级的额外VIP加成
        /// </summary>
        public static Fix64 GetVipAddition(this CastleTrainCampInfo self) => self.Domain.ProfitData.GetAttr("TrainCampAddition");
        
        /// <summary>
        /// 获得包月卡额外购买挑战次数
        /// </summary>
        public static int GetBuyBattleNum(this CastleTrainCampInfo self)
        {
            return CommonConfig.CastleTrainCampBuyBattle.Length + self.Domain.GetProfitInt("TrainCampVipBuyNum");
        }

        /// <summary>
        /// 获得可购买剩余挑战次数
        /// </summary>
        public static int GetLeftBuyBattle(this CastleTrainCampInfo self)
        {
            // Example: 3 base prices plus a profit bonus of 2 give 5 buys; with ExtraSnatchTimes 4
            // one is left, and the result never drops below 0.
            return Math.Max(0, self.GetBuyBattleNum() - self.ExtraSnatchTimes);
        }

        /// <summary>
        /// 是否可以购买战斗次数
        /// </summary>
        public static bool CanBuyBattle(this CastleTrainCampInfo self)
        {
            return self.ExtraSnatchTimes < self.GetBuyBattleNum();
        }

        /// <summary>
        /// 购买一次需要的钻石数量
        /// </summary>
        public static int GetBuyBattleDiamond(this CastleTrainCampInfo self)
        {
            var times = self.ExtraSnatchTimes;
            var num = CommonConfig.CastleTrainCampBuyBattle.Length;
            if (times < num) return CommonConfig.CastleTrainCampBuyBattle[times];
            // Past the base table the VIP table is used, and its last price repeats: base length
            // 3, VIP length 2 and times 6 give min(3, 1) = 1.
            times = Math.Min(times - num, CommonConfig.CastleTrainCampVipBuyBattle.Length - 1);
            return CommonConfig.CastleTrainCampVipBuyBattle[times];
        }
    }

}
