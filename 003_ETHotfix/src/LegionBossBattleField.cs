/*
 * Runs a guild boss fight whose HP pool resumes from the boss's remaining HP. FillData reads
 * difficulty, donation buff and remaining HP. OnEnterBattle applies the donation damage bonus and
 * writes all three to the fight log. LoadLevel spawns the config-chosen boss with the capped pool
 * and places it the same way as other boss fields. The fight is flagged always-win and cannot be
 * exited.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 军团BOSS战场
    /// </summary>
    public class LegionBossBattleField : BaseBattleField
    {
        /// <summary>
        /// Remaining boss HP carried in from FillData; it caps the enemy pool in LoadLevel and is
        /// logged as "bosshp".
        /// </summary>
        public long BossHp;

        public override BattleType BattleType => BattleType.LegionBoss;

        public override TeamType TeamType => TeamType.BossBoos;

        public override bool AlwaysWin => true;


        public override bool CloseTacticsSet => true;

        public override bool ExitJump => true;

        public override bool BeforeBattleResult => true;

        public override bool PreJumpBeforeFight => true;

        public override bool CantExit => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }


        protected override void OnDisposed()
        {
            base.OnDisposed();
            Boss = null;
        }


        protected override void OnEnterBattle()
        {
            // Zero or negative donation values add no buff, but the raw value is still logged
            // below.
            var value = BattleInfo.Other.QueryInt("DonateBuff");
            if (value > 0)
            {
                RefreshCampAttr(BattleCamp.Player, "Damage", (Fix64)value, 25L);
            }

            // The limit is set before base.OnEnterBattle runs.
            BattleTime = 90;
            FillLogDb.SetInt("difficulty", BattleInfo.Other.QueryInt("Difficulty"));
            FillLogDb.SetInt("donatebuff", BattleInfo.Other.QueryInt("DonateBuff"));
            FillLogDb.SetLong("bosshp", BossHp);
            base.OnEnterBattle();
        }


        /// <summary>
        /// Difficulty and donation go into BattleInfo.Other because OnEnterBattle and LoadLevel
        /// read them from there; BossHp is kept in a field.
        /// </summary>
        public override void FillData(DData data)
        {
            BattleInfo.Other.SetInt("Difficulty", data.QueryInt("difficulty"));
            BattleInfo.Other.SetInt("DonateBuff", data.QueryInt("donatebuff"));
            BossHp = data.QueryLong("bosshp");
        }

        protected override void OnLoad()
        {
            LoadLevel().Coroutine();
        }


        #region 加载战场


        private async ETVoid LoadLevel()
        {
            try
            {
                // Difficulty picks the config that supplies the full HP, the level and the boss
                // unit id.
                LegionBossConfig legionBossCfg =
                    LegionBossConfigCategory.Instance.GetConfig(BattleInfo.Other.QueryInt("Difficulty"));
                //根据剩余血量修正敌方总血量
                SetEnemyMaxHp(Math.Min(BossHp, legionBossCfg.Hp));
               
                // The pool is the smaller of the carried-over and configured HP, e.g. 500 left of
                // 800 gives 500, and the boss starts part-damaged.
                int level = legionBossCfg.Level;
                UnitConfig bossCongfig = UnitConfigCategory.Instance.Get(legionBossCfg.BossId);
                UnitData unitData = BattleUnit.CreateEnemyUnitData(bossCongfig.Id, level);
                // The pool is a long but the HP attribute is set through Long2Int, so the
                // attribute and the pool can differ for values past the int range.
                unitData.BattleData.SetSpecialAttr("Hp", (Fix64)MathUtil.Long2Int(GetEnemyMaxHp()), false);
                // Integer division puts the boss in the middle row.
                int row = SingleComponent<MapComponent>.Instance.GetMaxRow(unitData.Site) / 2;
                Boss = BattleUnit.LoadEnemy(row, unitData, LevelBirthDirect.None);
                DamageUnit = Boss.Id;
                // Melee bosses stand at the map limit plus reach minus body width plus 2; ranged
                // ones stand in front of the castle by the castle's width plus their reach.
                if (unitData.IsCanMoveUnit)
                {
                    var pos = Boss.Position;
                    if (Boss.RefData.IsClose)
                    {
                        var boundary = Boss.GetMapLimit(true, true, true);
                        pos.x = boundary + Boss.UnitData.AtkArea - Boss.FullBodyWidth + 2;
                    }
                    else
                    {
                        var width = BattleUnit.Castle.FullBodyWidth;
                        width += Boss.UnitData.AtkArea;
                        pos.x = BattleUnit.Castle.Position.x + width;
                    }

                    Boss.Position = pos;
                    Boss.RefreshPos();
                }

                // Published before preloading, so listeners hear of the boss even if preloading
                // then fails.
                MsgManager.Publish("MonsterAppear", bossCongfig.Id, level);
                //等待资源加载
                if (!await BattleInfo.PreloadBattle()) return;
                RefreshLoadState();
            }
            catch (Exception e)
            {
                // Exceptions stop the load and are only logged, since OnLoad does not await this
                // coroutine.
                Log.Error(e);
            }
        }
        
        #endregion
    }
}
