/*
 * Runs a DPS test against one or more copies of a boss. The test config row is chosen by
 * BattleInfo.Level, and LoadLevel spawns Count enemies with the configured HP and level. Every hit
 * on the boss unit resets its HP through FixHpPercent with the configured FixHp. The battle always
 * counts as a win and lasts 120 seconds, with chapter and level logged on entry.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// DPS测试
    /// </summary>
    public class DpsTestBattleField: BaseBattleField
    {
        public override BattleType BattleType => BattleType.DpsTest;
        public override TeamType TeamType => TeamType.BoosDaily;
        public override bool CloseTacticsSet => true;
        public override bool AlwaysWin => true;

        public override bool IsRealPvp => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            this.Boss = null;
        }

        protected override void OnEnterBattle()
        {
            BattleTime = 120;
            FillLogDb.SetInt("cpt", this.BattleInfo.Chapter);
            FillLogDb.SetInt("lv", this.BattleInfo.Level);
            base.OnEnterBattle();
        }

        public override void FillData(DData data)
        {
            int chapater = data.QueryInt("cpt", 0);
            int lv = data.QueryInt("lv", 0);
            // Zero is treated as absent, so a zero chapter or level keeps the value already on
            // BattleInfo.
            if (chapater != 0)
            {
                this.BattleInfo.Chapter = chapater;
            }

            if (lv != 0)
            {
                this.BattleInfo.Level = lv;
            }
        }
        
        protected override void OnLoad()
        {
            LoadLevel().Coroutine();
        }
        
        private async ETVoid LoadLevel()
        {
            try
            {
                //创建敌方怪物
                var bossConfig = HeroBattleTestDpsConfigCategory.Instance.Get(this.BattleInfo.Level);
                // Chapter is overwritten with the boss id from the test config.
                this.BattleInfo.Chapter = bossConfig.BossId;
                this.SetEnemyMaxHp(bossConfig.MaxHp);
                var playerLevel = bossConfig.Level;
                for (int i = 0; i < bossConfig.Count; i++)
                {
                    var unitConfig = UnitConfigCategory.Instance.Get(bossConfig.BossId);
                    UnitData enemyData = BattleUnit.CreateEnemyUnitData(unitConfig.Id, playerLevel);

                    // Each copy's HP attribute is the enemy max HP truncated to an int;
                    // FixHpPercent then applies FixHp.
                    enemyData.BattleData.SetSpecialAttr("Hp", (Fix64)(int)GetEnemyMaxHp(), false);
                    var bornPointX = MapComponent.Instance.GetMaxRow(enemyData.Site) / 2;
                    var enemy = BattleUnit.LoadEnemy(bornPointX, enemyData);
                
                    enemy.LifeComponent.FixHpPercent(bossConfig.FixHp);
                    
                    Fix3 bossPos = enemy.Position;

                    Fix64 distance = BattleUnit.Castle.FullBodyWidth;
                    distance += enemy.UnitData.AtkArea;
                    // Each copy steps back 0.5 from the one before, so with Count 3 the copies
                    // stand at x offsets 0, -0.5 and -1.0.
                    bossPos.x = BattleUnit.Castle.Position.x + distance - i * 0.5;
                    enemy.Position = bossPos;
                    enemy.RefreshPos();
                    // Every copy gets the damage hook; OnDamage itself filters by unit id.
                    enemy.OnDamageAction += OnDamage;

                    MsgManager.Publish<int, int>("MonsterAppear", unitConfig.Id, playerLevel);
                }

                // Passing false preloads without move entry. On failure RefreshLoadState is
                // skipped, and exceptions are only logged.
                if (!await this.BattleInfo.PreloadBattle(false))
                {
                    return;
                }
            
                RefreshLoadState();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        private void OnDamage(SubUnit unit)
        {
            var bossConfig = HeroBattleTestDpsConfigCategory.Instance.Get(this.BattleInfo.Level);
            // Units whose UnitId differs from the config's BossId are left alone.
            if (unit.UnitId != bossConfig.BossId) return;

            unit.LifeComponent.FixHpPercent(bossConfig.FixHp);
            
            BattleField.RefreshTeamHp(unit.TeamData);
        }
    }
}
