/*
 * Fixed limits and prices for peak battles in one castle: god battles stay free while
 * GodBattleCount is below GetGodFreeBattle, and the request cap and VIP addition come from domain
 * profit values.
 */
using ETModel;

namespace ETHotfix
{
    public static class CastlePeakInfoExtension
    {
        public static int GetMaxFreeBattleTimes(this CastlePeakInfo self) => 5;

        public static bool CheckGodQualification(this CastlePeakInfo self) => self.Region == 6;

        public static int GetGodMaxRequest(this CastlePeakInfo self) => 5 + self.Domain.GetProfitInt("GodRegionRequest");

        public static int GetGodFreeBattle(this CastlePeakInfo self) => 3;

        public static bool CheckFreeGodBattle(this CastlePeakInfo self) => self.GodBattleCount < self.GetGodFreeBattle();

        public static int GetGodBattleDiamond(this CastlePeakInfo self)
        {
            var cost = CommonConfig.GodRegionBattleDiamond;
            // GodBuyBattle indexes the price table; once it reaches the table length the price
            // returned is 0.
            if (self.GodBuyBattle < cost.Length)
                return cost[self.GodBuyBattle];
            return 0;
        }

        public static Fix64 GetVipAddition(this CastlePeakInfo self) => self.Domain.GetProfit("GodRegionAddition");
    }
}
