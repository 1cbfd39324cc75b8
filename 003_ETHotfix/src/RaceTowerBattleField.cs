/*
 * A race tower battle on the player-battle flow. The race comes from OnConfig or FillData, and the
 * level from BattleInfo or FillData. For six races, entering the battle gives the player camp an
 * attack-percent attribute named after that race.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 种族塔
    /// 战斗
    /// </summary>
    public class RaceTowerBattleField: PlayerBattleField
    {
        public override BattleType BattleType => BattleType.RaceTower;

        /// <summary>
        /// Offsets the RaceTower type value by 100 to form its team type.
        /// </summary>
        public override TeamType TeamType => (TeamType) (100 + (int) BattleType.RaceTower);

        /// <summary>
        /// Auto battle is allowed above level 10.
        /// </summary>
        public override bool BeforeBattleResult => BattleInfo.Level > 10;

        public override bool PreJumpBeforeFight => true;
        
        public int Race { get; private set;}

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            // The base runs first, so BattleKind is already Against before the race bonus.
            base.OnEnterBattle();
            switch ((UnitRace) Race)
            {
                case UnitRace.Human:
                case UnitRace.Elf:
                case UnitRace.Orc:
                case UnitRace.Ghost:
                case UnitRace.Rakshasa:
                case UnitRace.Gandara:
                    // The attribute key is the race name plus "AtkPercent", with value 20. Race
                    // values not listed get no bonus.
                    RefreshCampAttr(BattleCamp.Player, $"{(UnitRace) Race}AtkPercent", (Fix64)20, 34);
                    break;
            }
            BattleTime = 180;
            // Keys match those FillData reads.
            FillLogDb.SetInt("race", Race);
            FillLogDb.SetInt("level", this.BattleInfo.Level);
        }

        protected override void OnConfig(object args)
        {
            if(args != null)
            {
                // A null argument keeps the current race. A non-int argument fails when unboxed.
                Race = (int) args;
            }
        }

        public override void FillData(DData data)
        {
            Race = data.QueryInt("race", 0);
            this.BattleInfo.Level = data.QueryInt("level", 0);
        }
    }
}
