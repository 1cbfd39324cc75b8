/*
 * Runs a single-team challenge against up to three enemy waves. FillData stores chapter and level
 * on BattleInfo, and GetTeamDb and GetFullTeamDb build each enemy wave from the level table when
 * asked. OnEnterBattle logs chapter, level, day and bless before the base entry runs, then applies
 * the same day debuff and bless bonus as the multi-team challenge and sets a 180-second timer.
 */
using ETModel;

namespace ETHotfix
{
	public class ChallengeSingleBattleField : PlayerBattleField
	{
		public override BattleType BattleType => BattleType.ChallengeSingle;

		/// <summary>
		/// Waits for the jump exactly when results come before the battle, which this class sets to
		/// true.
		/// </summary>
		public override bool IsWaitJump => this.BeforeBattleResult;

		public override bool CloseTacticsSet => true;

		public override bool AutoPlayerTeam => false;

		public override bool IsMoveEnter => true;
        public override bool IsIndependentContinue => true;

        public override bool OverIfAnyFail => true;

        public override bool BeforeBattleResult => true;

        public int Day;
        /// <summary>
        ///     挑战附加加成
        /// </summary>
        public Fix64 Bless;

        public override void FillData(DData data)
        {
            base.FillData(data);
            this.BattleInfo.Chapter = data.QueryInt("cpt", 0);
            this.BattleInfo.Level = data.QueryInt("lv", 0);
            this.Day = data.QueryInt("day", 0);
            this.Bless = data.QueryFix64("bless");
        }

		protected override void OnEnterBattle()
		{
            FillLogDb.SetInt("cpt", this.BattleInfo.Chapter);
            FillLogDb.SetInt("lv", this.BattleInfo.Level);
            FillLogDb.SetInt("day", Day);
            FillLogDb.SetFix64("bless", Bless);
            base.OnEnterBattle();
            RefreshAttrs();
            BattleTime = 180;
		}

        public override DData GetTeamDb(BattleCamp battleCamp, int wave = 1)
        {
            if (battleCamp == BattleCamp.Enemy)
            {
                // Only waves 1 to 3 exist; asking for wave 4 or later returns null, and
                // GetFullTeamDb passes that null on.
                if (wave > 3) return null;
                // The wave number is part of the level id, so each wave of the same chapter and
                // level loads a different team. The wave number is stamped into the team data only
                // when the level yields one.
                var levelid = ChallengeDungeonInfoExtension.GetTotalSingleLevel(this.BattleInfo.Chapter, this.BattleInfo.Level, wave);
                var level = LevelHelper.Instance.GetLevel(BattleMessageExtension.ChallengeDungeonInfoID, levelid);
                DData data = LevelHelper.Instance.GetLevelTeam(level);
                data?.SetInt("wave", wave);
                return data;
            }
            return base.GetTeamDb(battleCamp, wave);
        }

        public override DData GetFullTeamDb(BattleCamp battleCamp, int wave = 1)
        {
            if (battleCamp == BattleCamp.Enemy)
            {
                var teamdata = GetTeamDb(battleCamp, wave);
                if (teamdata == null)
                {
                    return null;
                }
                // Wraps the wave's team data under a "team" key.
                return new DData("team", teamdata);
            }
            return base.GetFullTeamDb(battleCamp, wave);
        }

        /// <summary>
        /// 刷新属性加成
        /// </summary>
        private void RefreshAttrs()
        {
            if (this.Day > 0)
            {
                var config = ChallengeDungeonDebuffConfigCategory.Instance.Get(Day);
                var val = Fix64.zero;
                if (config != null)
                {
                    // Uses the same erosion key as the multi-team challenge, chapter*10+level, so
                    // chapter 1 level 5 gives 15. Without a day config val stays zero and the
                    // enemy gets no bonus.
                    val = BattleHelper.GetErosionValue(this.BattleInfo.Chapter * 10 + this.BattleInfo.Level, config.Values);
                }
                if (val > Fix64.zero)
                {
                    this.RefreshCampBasePlus(BattleCamp.Enemy, Fix64.hundred + val, (long)BffAttrType.GlobalDamagePlus);
                }
            }
            if (this.Bless > Fix64.zero)
            {
                this.RefreshCampBasePlus(BattleCamp.Player, Fix64.hundred + Bless, (long)BffAttrType.GlobalDamagePlus);
            }
        }
    }
}
