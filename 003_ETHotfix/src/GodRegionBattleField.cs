/*
 * A castle peak battle that reports itself as the GodRegion battle type.
 */
using ETModel;

namespace ETHotfix
{
		public class GodRegionBattleField : CastlePeakBattleField
    {
        public override BattleType BattleType => BattleType.GodRegion;
    }
}
