/*
 * Runs a GloryJourney stage battle that carries a difficulty, a stage number and an ambush flag.
 * These come either from OnConfig as an int array or from FillData. OnEnterBattle logs them before
 * the base entry logic, then weakens the enemy camp when the stage is an ambush. On a loss,
 * OverBattle also saves the enemy team cache to the log before finishing.
 */
using ETModel;

namespace ETHotfix
{
    [BattleField(typeof(GloryJourneyBattleField), BattleType.GloryJourney)]
    public class GloryJourneyBattleField : PlayerBattleField
    {
        /// <summary>
        /// 地图添加物品 ：金币 水晶 加速怪 回血道具 异界传送门
        /// </summary>
        public static string[] MapItems = new string[] { "20", "1", "11", "Abyss" };

        public override BattleType BattleType => BattleType.GloryJourney;

        public override TeamType TeamType => (TeamType)1;

        public override bool BeforeBattleResult => true;

        public override bool PreJumpBeforeFight => true;

        public override bool CloseTacticsSet => true;

        public override bool CantExit => true;

        /// <summary>
        /// 当前难度
        /// </summary>
        public int GJ_Diff { get; private set; }

        /// <summary>
        /// 第几场小关
        /// </summary>
        public int GJ_No { get; private set; }

        /// <summary>
        /// 是否埋伏
        /// </summary>
        public bool GJ_IsSneak { get; private set; }
        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            // These values are written before base.OnEnterBattle runs, so they must already be set
            // by OnConfig or FillData.
            FillLogDb.SetInt("diff", GJ_Diff);
            FillLogDb.SetInt("no", GJ_No);
            FillLogDb.SetBoolean("isSneak", GJ_IsSneak);
            base.OnEnterBattle();

            // Runs after base.OnEnterBattle, and the call is skipped unless GJ_IsSneak is set.
            RefreshSneak();

            BattleTime = 180;
        }

        /// <summary>
        /// The enemy team cache is logged only on a loss, and before base.OverBattle runs.
        /// </summary>
        public override void OverBattle()
        {
            if (!IsWin)
            {
                FillLogDb.SetData("eteamcacheEnd", GetTeamCache(true));
            }
            base.OverBattle();
        }


        /// <summary>
        /// 通用配置中的埋伏弱化
        /// </summary>
        private void RefreshSneak()
        {
            if (!GJ_IsSneak)
                return;

            // The enemy camp gets 100 minus the configured weakening; for example, a SneakWeak of
            // 20 passes 80.
            Fix64 v = Fix64.hundred - CommonConfig.GloryJourney_SneakWeak;
            RefreshCampBasePlus(BattleCamp.Enemy, v, 37L);
        }

        public override void FillData(DData data)
        {
            base.FillData(data);
            GJ_Diff = data.QueryInt("diff");
            GJ_No = data.QueryInt("no");
            GJ_IsSneak = data.QueryBoolean("isSneak");
        }

        /// <summary>
        /// Expects an int array of at least three elements: difficulty, stage number, and an ambush
        /// flag that is true when above 0. Null args keep the previous values.
        /// </summary>
        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                int[] arg = (int[])args;
                GJ_Diff = arg[0];
                GJ_No = arg[1];
                GJ_IsSneak = arg[2] > 0;
            }
        }
    }
}
