/*
 * Sets up a multi-team PvE challenge. FillData reads chapter, level, day and bless from the data.
 * OnEnterBattle turns chapter and level into a combined level id before the base entry runs, then
 * applies a day-based enemy damage bonus and a bless-based player bonus and logs all four values.
 * Player and enemy teams get side numbers from separate ranges in BattleTeamSideDict.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 挑战副本战场  上下两阵列 一阵只有一次机会。
    /// </summary>
    public class ChallengeBattleField : MultiplePveBattleField
    {
        public override BattleType BattleType => BattleType.Challenge;

        public override LevelType LevelType => LevelType.Challenge;

        public override bool BeforeBattleResult => true;

        /// <summary>
        /// The jump is shown on repeat runs or from chapter 3 onward.
        /// </summary>
        public override bool ShowJump => this.IsRepeat || this.Chapter >= 3;

        public int Chapter;
        public int Level;
        public int Day;

        /// <summary>
        /// 是否重复挑战
        /// </summary>
        public bool IsRepeat;

        /// <summary>
        ///     挑战附加加成
        /// </summary>
        public Fix64 Bless;

        public override void FillData(DData data)
        {
            base.FillData(data);
            this.Chapter = data.QueryInt("cpt", 0);
            this.Level = data.QueryInt("lv", 0);
            this.Day = data.QueryInt("day", 0);
            this.Bless = data.QueryFix64("bless");
        }

        protected override void OnEnterBattle()
        {
            var level = ChallengeDungeonInfoExtension.GetTotalMultiLevel(Chapter, Level);
            SetLevel(level);
            base.OnEnterBattle();
            RefreshAttrs();
            FillLogDb.SetInt("cpt", Chapter);
            FillLogDb.SetInt("lv", Level);
            FillLogDb.SetInt("day", Day);
            FillLogDb.SetFix64("bless", Bless);
        }

        protected override void SideAllTeam()
        {
            var team1 = this.GetCampTeams(BattleCamp.Player);
            for (var i = 0; i < team1.Count; i++)
            {
                // Player teams are numbered 101, 201, 102, 103 and so on. The second team moves to
                // 201, and from the third team on the number is shifted down by one to close the
                // gap that move leaves.
                var sideNo = 101 + i;
                if (i == 1)
                {
                    sideNo = 201;
                }
                else if(i > 1)
                {
                    sideNo--;
                }

                team1[i].SideNo = sideNo;
                this.BattleTeamSideDict[sideNo] = team1[i].InstanceId;
            }

            var team2 = this.GetCampTeams(BattleCamp.Enemy);
            for (var i = 0; i < team2.Count; i++)
            {
                // Enemy teams start at 202, so they follow the player's 201 entry in the same
                // dictionary.
                var sideNo = 202 + i;
                team2[i].SideNo = sideNo;
                this.BattleTeamSideDict[sideNo] = team2[i].InstanceId;
            }
        }

        /// <summary>
        /// 刷新属性加成
        /// </summary>
        private void RefreshAttrs()
        {
            if(Day > 0)
            {
                var config = ChallengeDungeonDebuffConfigCategory.Instance.Get(Day);
                var val = Fix64.zero;
                if(config != null)
                {
                    // The erosion key packs chapter and level as chapter*10+level, so chapter 2
                    // level 3 looks up 23. A missing day config leaves val at zero, and the enemy
                    // gets no bonus.
                    val = BattleHelper.GetErosionValue(Chapter * 10 + Level, config.Values);
                }
                if(val > Fix64.zero)
                {
                    this.RefreshCampBasePlus(BattleCamp.Enemy, Fix64.hundred + val, (long)BffAttrType.GlobalDamagePlus);
                }
            }
            if(Bless > Fix64.zero)
            {
                // Bless is added on top of 100, so a bless of 15 gives the player camp a rate of
                // 115.
                this.RefreshCampBasePlus(BattleCamp.Player, Fix64.hundred + Bless, (long)BffAttrType.GlobalDamagePlus);
            }
        }
    }
}
