/*
 * Runs a single trial tower battle that carries three wave counters. FillData or SetInherit can
 * set them, and OnEnterBattle logs them with the level before calling base. GetLevelType picks the
 * chapter from the battle type, so the TrialTowerAll subclass gets its own chapter without
 * overriding FillData.
 */
using ETModel;

namespace ETHotfix
{
    public class TrialTowerSingleBattleField : PlayerBattleField
    {
        public override BattleType BattleType => BattleType.TrialTowerSingle;
        public override TeamType TeamType => TeamType.TrialTowerSingle;

        public int PvpEnmeyWave;
        public int PvpMyMaxWave;
        public int PvpMyWave;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            FillLogDb.SetInt("lv", BattleInfo.Level);
            FillLogDb.SetInt("PvpEnmeyWave", PvpEnmeyWave);
            FillLogDb.SetInt("PvpMyMaxWave", PvpMyMaxWave);
            FillLogDb.SetInt("PvpMyWave", PvpMyWave);
            base.OnEnterBattle();
            BattleTime = 180;
        }

        public override void FillData(DData data)
        {
            base.FillData(data);
            // Because BattleType is virtual, an override returning TrialTowerAll yields
            // LevelType.TrialTowerAll as the chapter.
            BattleInfo.Chapter = (int) GetLevelType();
            BattleInfo.Level = data.QueryInt("lv");
            PvpEnmeyWave = data.QueryInt("PvpEnmeyWave");
            PvpMyMaxWave = data.QueryInt("PvpMyMaxWave");
            PvpMyWave = data.QueryInt("PvpMyWave");
        }

        public LevelType GetLevelType()
        {
            return BattleType == BattleType.TrialTowerSingle ? LevelType.TrialTowerSingle : LevelType.TrialTowerAll;
        }

        /// <summary>
        /// Sets all three wave counters at once. To reach the log, it must be called before
        /// OnEnterBattle.
        /// </summary>
        public void SetInherit(int enemyWave, int myMaxWave, int myWave)
        {
            PvpEnmeyWave = enemyWave;
            PvpMyMaxWave = myMaxWave;
            PvpMyWave = myWave;
        }

        protected override void OnLoad()
        {
            LoadLevel().Coroutine();
        }

        /// <summary>
        /// PreloadBattle is called with true, unlike the trial battle. If it fails,
        /// RefreshLoadState is not reached.
        /// </summary>
        private async ETTask LoadLevel()
        {
            if (!await BattleInfo.PreloadBattle(true))
                return;

            RefreshLoadState();
        }

        public override void OnStartBattle()
        {
            base.OnStartBattle();
        }
    }
}
