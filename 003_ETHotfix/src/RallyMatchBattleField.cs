/*
 * A rally match battle on the player-battle flow: round, number, rank and weaken are loaded in
 * FillData. Entering the battle logs them and, for configs with stars, strengthens the enemy camp
 * by an amount that shrinks as weaken grows.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 联盟赛
    /// 战斗
    /// </summary>
    public class RallyMatchBattleField : PlayerBattleField
    {
        public int Rank;
        /// <summary>
        /// Each point lowers the enemy boost by 4; see OnEnterBattle.
        /// </summary>
        public int Weaken;
        public int Theme;

        public override BattleType BattleType => BattleType.RallyMatch;

        public override TeamType TeamType => TeamType.Defence;
        
        public override bool CloseTacticsSet => true;

        public override bool ExitJump => true;

        public override bool BeforeBattleResult => true;

        public override bool PreJumpBeforeFight => true;

        public override bool CantExit => true;

        public override bool IsRealPvp => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }
        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            BattleTime = 180;
            // The config is looked up by level first, then chapter.
            var levelRMConfig = RallyMatchChapterConfigCategory.Instance.GetConfig(BattleInfo.Level, BattleInfo.Chapter) as RallyMatchChapterConfig;
            if (levelRMConfig.Star > 0)
            {
                // Floored at 1. Example: int_value 20 with Weaken 3 gives 8; with Weaken 6 it
                // gives 1.
                var value = Math.Max(1, levelRMConfig.Attr.int_value - this.Weaken * 4);
                this.RefreshCampBasePlus(BattleCamp.Enemy, value, 37);
            }
            FillLogDb.SetInt("round", this.BattleInfo.Chapter);
            FillLogDb.SetInt("no", this.BattleInfo.Level);
            FillLogDb.SetInt("rank", this.Rank);
            FillLogDb.SetInt("weaken", this.Weaken);
        }
        public override void FillData(DData data)
        {
            // Runs the inherited FillData first, then overwrites chapter and level from "round"
            // and "no". These keys match the ones logged in OnEnterBattle.
            base.FillData(data);
            this.BattleInfo.Chapter = data.QueryInt("round", 0);
            this.BattleInfo.Level = data.QueryInt("no", 0);
            this.Rank = data.QueryInt("rank", 0);
            this.Weaken = data.QueryInt("weaken", 0);
        }

    }
}
