/*
 * Runs the daily boss fight as a series of steps on one boss unit. LoadLevel spawns the boss with
 * step 1's HP and hooks OnBossDying. Each death before the last step raises Step, publishes a box
 * at the boss, adds the next step's HP to the enemy total, raises attack and attack speed, and
 * refills the boss. Step is carried in full quick-save data and read back from battle results. The
 * boss id lives in BattleInfo.Other under "BossID".
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 每日BOSS
    /// </summary>
    public class DailyBossBattleField: BaseBattleField
    {
        public override BattleType BattleType => BattleType.DailyBoss;

        public override TeamType TeamType => TeamType.BoosDaily;
        public override bool AlwaysWin => true;
        public override bool BeforeBattleResult => true;
        public override bool PreJumpBeforeFight => true;
        public override bool IsBossDamage => true;

        /// <summary>
        /// 当前阶段
        /// </summary>
        public int Step;

        /// <summary>
        /// Running totals of the per-step attack and attack-speed raises, copied onto buff 2119 so
        /// it holds the sum of every step so far.
        /// </summary>
        private Fix64 m_AtkUp;
        private Fix64 m_AtkSpeedUp;
        
        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Restores step 1 and clears the boss reference and the accumulated raises.
            this.Step = 1;
            this.Boss = null;
            m_AtkUp = Fix64.zero;
            m_AtkSpeedUp = Fix64.zero;
        }
        
        protected override void OnEnterBattle()
        {
            this.BattleTime = 90;
            // Race bonuses are applied before the base entry runs.
            RefreshWeaks();
            FillLogDb.SetInt("boss", BattleInfo.Other.QueryInt("BossID", 0));
            base.OnEnterBattle();
        }

        /// <summary>
        /// 刷新属性加成
        /// </summary>
        private void RefreshWeaks()
        {
            DailyBossWeakConfig config = DailyBossWeakConfigCategory.Instance.Get(BattleInfo.Other.QueryInt("BossID", 0));
            var atkadds = config?.AddArray;
            if (atkadds == null || atkadds.Length == 0)
            {
                return;
            }
            for (int i = 0, len = atkadds.Length; i < len; i++)
            {
                int type = atkadds[i];
                // Each entry in AddArray is a UnitRace value whose enum name prefixes the
                // attribute name. Every listed race gets its own FinalDamagePlus for the player
                // camp at 100 plus BuffValue. A missing config or an empty array adds nothing.
                this.RefreshCampAttr(BattleCamp.Player, ((UnitRace)type) + "FinalDamagePlus",
                    Fix64.hundred + config.BuffValue, (long)BffAttrType.GlobalDamagePlus);
            }
        }
        
        public override void FillData(DData data)
        {
            // Only the boss id is taken from the data, copied from key "boss" into
            // BattleInfo.Other under "BossID"; the base FillData is not called here.
            BattleInfo.Other.SetInt("BossID", data.QueryInt("boss", 0));
        }

        public override DData ExportQuickData(bool isFull = true)
        {
            DData data = base.ExportQuickData(isFull);
            if (isFull)
            {
                // Step is exported only in full data; CopyBattleResult reads it back from "step".
                data.SetInt("step", this.Step);
            }
            return data;
        }

        public override void CopyBattleResult(DData db)
        {
            base.CopyBattleResult(db);
            this.Step = db.QueryInt("step");
        }
        
        protected override void OnLoad()
        {
            this.LoadLevel().Coroutine();
        }
        
        private async ETVoid LoadLevel()
        {
            try
            {
                this.Step = 1;

                //创建敌方怪物
                var bossConfig = GetBossConfig();
                // Step 1's HP becomes the enemy max HP, and the boss's own HP attribute is then
                // set from it, truncated to an int.
                this.SetEnemyMaxHp(bossConfig.Hp);
                
                var unitConfig = UnitConfigCategory.Instance.Get(BattleInfo.Other.QueryInt("BossID", 0));
                //playerLevel 玩家等级 
                var playerLevel = 120;
                UnitData enemyData = BattleUnit.CreateEnemyUnitData(unitConfig.Id, playerLevel);

                enemyData.BattleData.SetSpecialAttr("Hp", (Fix64)(int)GetEnemyMaxHp(), false);
                // The boss spawns on the middle row of its site.
                var bornPointX = MapComponent.Instance.GetMaxRow(enemyData.Site) / 2;
                this.Boss = BattleUnit.LoadEnemy(bornPointX, enemyData);
                DamageUnit = Boss.Id;
                if (enemyData.IsCanMoveUnit)
                {
                    Fix3 bossPos = Boss.Position;
                    
                    //最近距离的是boss时 需要特殊计算
                    if (Boss.RefData.IsClose)
                    {
                        // With IsClose, x is the map limit plus the attack area, minus the body
                        // width, plus 2. Otherwise x is the castle's x plus the castle's width
                        // plus the boss's attack area.
                        Fix64 mapLimit = Boss.GetMapLimit(true, true, true);
                        bossPos.x = mapLimit + Boss.UnitData.AtkArea - Boss.FullBodyWidth + 2;
                    }
                    else
                    {
                        Fix64 distance = BattleUnit.Castle.FullBodyWidth;
                        distance += Boss.UnitData.AtkArea;
                        bossPos.x = BattleUnit.Castle.Position.x + distance;
                    }

                    Boss.Position = bossPos;
                    Boss.RefreshPos();
                }
                
                Boss.OnDying += OnBossDying;
                MsgManager.Publish<int, int>("MonsterAppear", unitConfig.Id, playerLevel);

                // If preloading fails, RefreshLoadState is skipped; any exception during setup is
                // only logged.
                if (!await this.BattleInfo.PreloadBattle(true))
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

        private void OnBossDying()
        {
            var maxStep = GetMaxStep();
            // At the last step the handler returns before changing anything, so the final death is
            // not followed by a refill.
            if (this.Step >= maxStep) return;
            this.Step++;
            
            BattleField.MsgManager.Publish("DailyBossCreateBox", this.Boss.CenterPos);

            if (this.Step > maxStep) return;
            
            var bossConfig = GetBossConfig();
            AddEnemyMaxHp(bossConfig.Hp);
            
            // Config raises are divided by 100 into rates, so an AtkUp of 20 refreshes both attack
            // percents to 0.2. The raw values are added to the running totals.
            var atkRate = bossConfig.AtkUp / Fix64.hundred;
            var speedRate = bossConfig.AtkSpeedUp / Fix64.hundred;
            this.Boss.UnitAttr.Refresh("AtnPercent", PropertyValue.Create(atkRate, true));
            this.Boss.UnitAttr.Refresh("IntPercent", PropertyValue.Create(atkRate, true));
            this.Boss.UnitAttr.Refresh("AtkSpeed", PropertyValue.Create(speedRate, true));
            m_AtkUp += bossConfig.AtkUp;
            m_AtkSpeedUp += bossConfig.AtkSpeedUp;

            int buffid = 2119;
            if (this.Step == 2)
            {
                // The buff is attached once, when the first death moves Step from 1 to 2; later
                // steps only update its values.
                BuffHelper.Instance.AddBuff(buffid, this.Boss, this.Boss);
            }
            BuffData buff = this.Boss.BuffComponent?.GetBuff(buffid);
            if (buff != null)
            {
                buff.Value = m_AtkUp;
                buff.DamagePercent = m_AtkSpeedUp;
            }
            
            // The boss's HP attribute is set to this step's HP, then filled, then the team HP is
            // refreshed.
            this.Boss.UnitData.BattleData.SetSpecialAttr("Hp", (Fix64)bossConfig.Hp, false);
            this.Boss.LifeComponent.FillHp();
            
            BattleField.RefreshTeamHp(this.Boss.TeamData);
        }

        private ADailyBossConfig GetBossConfig()
        {
            return DailyBossConfigCategory.Instance.GetConfig(this.Step);
        }

        private int GetMaxStep()
        {
            return DailyBossConfigCategory.Instance.GetMaxStep();
        }

        public override int GetFirstEnemy()
        {
            return BattleInfo.Other.QueryInt("BossID", 0);
        }
    }
}
