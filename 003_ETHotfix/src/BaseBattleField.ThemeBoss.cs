/*
 * Runs a theme boss battle with a single boss whose defeats are turned into stages. FillData or
 * OnConfig supply the theme, day and boss, OnEnterBattle applies the day's racial damage bonuses
 * and logs them, and the loader places the boss with the HP from the stage 1 config. Each time the
 * boss is dying before the last stage, OnBossDying advances Step, restores full HP from that
 * stage's config and stacks attack and attack speed boosts. Step is carried in full quick-data
 * exports and restored by CopyBattleResult.
 */
namespace ETHotfix
{
    using System;
    using ETModel;

    public class ThemeBossBattleField : BaseBattleField
    {
        #region 属性

        /// <summary>
        /// Buff group id passed to RefreshCampAttr for the player camp's racial damage bonuses.
        /// </summary>
        private const long ActivityBuffGroup = 37;

        public override BattleType BattleType => BattleType.ThemeBoss;

        public override TeamType TeamType => TeamType.Invasion;

        // ---------------配置
        public int ThemeId;
        /// <summary>
        /// 主题天数
        /// </summary>
        public int ThemeDay;
        public int BossId;

        /// <summary>
        /// 步骤,用变更的怪物hp用
        /// </summary>
        public int Step;

        /// <summary>
        /// 累计攻击力提升内容(后面直接赋值血量,先存起来)
        /// </summary>
        private Fix64 m_AtkUp;

        /// <summary>
        /// 累计攻速提升内容(后面直接赋值血量,先存起来)
        /// </summary>
        private Fix64 m_AtkSpeedUp;

        public override bool AlwaysWin => true;

        public override bool BeforeBattleResult => true;

        public override bool PreJumpBeforeFight => true;

        public override bool IsBossDamage => true;

        public override bool CloseTacticsSet => true; // 不显示战术选择界面

        public override bool CantExit => true; // 战后不保留退出按钮
        #endregion

        #region 生命周期

        /// <summary>
        /// 唤醒
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Step goes back to 1 and the accumulated boosts to zero, so a reused instance starts
            // from the first stage.
            Step = 1;
            Boss = null;
            m_AtkUp = Fix64.zero;
            m_AtkSpeedUp = Fix64.zero;
        }

        /// <summary>
        /// 进入战斗
        /// </summary>
        protected override void OnEnterBattle()
        {
            // 修改战斗时间
            this.BattleTime = 90;
            // Runs before base.OnEnterBattle, so the racial bonuses are in place before the base
            // entry logic.
            RefreshWeaks();

            FillLogDb.SetInt("tId", ThemeId);
            FillLogDb.SetInt("tday", ThemeDay);
            FillLogDb.SetInt("boss", BossId);

            base.OnEnterBattle();
        }

        private void RefreshWeaks()
        {
            var weakConfig = ThemeBossWeakConfigCategory.Instance.GetConfig(ThemeId, ThemeDay);
            int[] weaks = weakConfig?.AddArray;
            if (weaks != null && weaks.Length != 0)
            {
                for (int i = 0; i < weaks.Length; i++)
                {
                    int race = weaks[i];
                    // The race number is formatted as its UnitRace name to build the attribute
                    // key, and the value is 100 plus the config's bonus: a bonus of 20 gives 120.
                    // A null config or an empty array adds nothing.
                    RefreshCampAttr(BattleCamp.Player, $"{(UnitRace)race}FinalDamagePlus", Fix64.hundred + weakConfig.BuffValue, ActivityBuffGroup);
                }
            }
        }
        #endregion

        #region 特有的一些方法

        /// <summary>
        /// 填充数据
        /// </summary>
        /// <param name="data"></param>
        public override void FillData(DData data)
        {
            this.ThemeId = data.QueryInt("tId", 0);
            // The battle request fills the day as "tDay"; a replay of the log reads the "tday"
            // key that OnEnterBattle writes.
            this.ThemeDay = data.QueryInt("tDay", data.QueryInt("tday", 0));
            // The base FillData is not called.
            this.BossId = data.QueryInt("boss", 0);
        }

        /// <summary>
        /// 设置由外界发送过来的数据
        /// </summary>
        /// <param name="args"></param>
        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                // Expects at least three ints, in the order theme id, theme day, boss id.
                var argsd = (int[])args;
                this.ThemeId = argsd[0];
                this.ThemeDay = argsd[1];
                this.BossId = argsd[2];
            }
        }
        #endregion

        public override DData ExportQuickData(bool isFull = true)
        {
            var db = base.ExportQuickData(isFull);
            if (isFull)
            {
                // Step is written only in a full export; CopyBattleResult reads it back and uses 0
                // when it is absent.
                db.SetInt("step", Step);
            }
            return db;
        }
        public override void CopyBattleResult(DData db)
        {
            base.CopyBattleResult(db);
            Step = db.QueryInt("step", 0);
        }

        #region 加载地图

        protected override void OnLoad()
        {
            this.LoadLevel().Coroutine();
        }

        /// <summary>
        /// 刷怪
        /// </summary>
        /// <returns></returns>
        private async ETVoid LoadLevel()
        {
            try
            {
                // Loading always starts from stage 1, whatever Step held before.
                Step = 1;
                ADailyBossConfig config = this.GetBossConfig();
                SetEnemyMaxHp(config.Hp);

                // 创建boss
                var uConfig = UnitConfigCategory.Instance.Get(BossId);

                var damageIndex = 120;

                // 120 is passed both here and as the level argument of MonsterAppear below.
                var uData = BattleUnit.CreateEnemyUnitData(uConfig.Id, damageIndex, 0);
                // The boss HP attribute is set to the stage 1 max HP; the int cast drops any
                // fraction.
                uData.BattleData.SetSpecialAttr(AttrName.Hp, (Fix64)(int)GetEnemyMaxHp());
                int row = SingleComponent<MapComponent>.Instance.GetMaxRow(uData.Site) / 2;
                Boss = BattleUnit.LoadEnemy(row, uData);
                // Only this unit's damage is counted.
                DamageUnit = Boss.Id; // 普通战斗只会计算boss的伤害

                if (uData.IsCanMoveUnit)
                {
                    // 更改boss的位置(主城的边上)
                    var pos = Boss.Position;

                    if (Boss.RefData.IsClose) // 战士类型
                    {
                        Fix64 mapLimitPos = Boss.GetMapLimit(true, true, true);
                        // A close-range boss is placed so its attack range reaches the map limit;
                        // the + 2 is an added margin.
                        pos.x = mapLimitPos + Boss.UnitData.AtkArea - Boss.FullBodyWidth + 2;
                    }
                    else
                    {
                        var x = BattleUnit.Castle.FullBodyWidth; // 马车宽度
                        x += Boss.UnitData.AtkArea; //攻击范围
                        // A ranged boss is placed at the castle's position plus the castle's width
                        // plus its own attack range.
                        pos.x = BattleUnit.Castle.Position.x + x;
                    }

                    Boss.Position = pos;
                    Boss.RefreshPos();
                }

                Boss.OnDying += this.OnBossDying;

                MsgManager.Publish(BattleMsg.MonsterAppear, uConfig.Id, damageIndex);


                // The boss is already on the field before the preload starts; a false result skips
                // RefreshLoadState.
                if (!await BattleInfo.PreloadBattle(false))
                    return;

                RefreshLoadState();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        private void OnBossDying()
        {
            var maxStep = this.GetMaxStep();
            // Once Step reaches the theme's maximum, nothing is done and the boss is allowed to
            // die.
            if (this.Step >= maxStep)  // 最大血量次数,由满血回到满血直接结束战斗
            {
                return;
            }

            this.Step++;
            BattleField.MsgManager.Publish(BattleMsg.DailyBossCreateBox, Boss.CenterPos);
            if (this.Step <= maxStep)
            {
                var config = this.GetBossConfig();
                SetEnemyMaxHp(config.Hp);
                // Config values are percents: AtkUp 50 refreshes the attack percents with 0.5.
                var atkkUp = config.AtkUp / Fix64.hundred;
                var atkSpeedUp = config.AtkSpeedUp / Fix64.hundred;
                Boss.UnitAttr.Refresh(AttrName.AtnPercent, PropertyValue.Create(atkkUp, true));
                Boss.UnitAttr.Refresh(AttrName.IntPercent, PropertyValue.Create(atkkUp, true));
                Boss.UnitAttr.Refresh(AttrName.AtkSpeed, PropertyValue.Create(atkSpeedUp, true));
                // The raw percents accumulate across stages: AtkUp 20 at step 2 and 30 at step 3
                // put 20 and then 50 on the buff.
                m_AtkUp += config.AtkUp;
                m_AtkSpeedUp += config.AtkSpeedUp;
                var buffId = 2119;
                // Buff 2119 is added only when the boss first revives at step 2; later stages just
                // overwrite its values with the running totals.
                if (Step == 2)
                {
                    SingleComponent<BuffHelper>.Instance.AddBuff(buffId, Boss, Boss, 0);
                }

                var buff = Boss.BuffComponent?.GetBuff(buffId);
                if (buff != null)
                {
                    buff.Value = m_AtkUp;
                    buff.DamagePercent = m_AtkSpeedUp;
                }

                Boss.UnitData.BattleData.SetSpecialAttr(AttrName.Hp, (Fix64)config.Hp);

                // Refills the boss to the new stage's HP and refreshes its team's HP.
                Boss.LifeComponent.FillHp();
                BattleField.RefreshTeamHp(Boss.TeamData);
            }
        }

        private ADailyBossConfig GetBossConfig()
        {
            return ThemeBossConfigCategory.Instance.GetConfig(ThemeId, Step);
        }

        private int GetMaxStep()
        {
            return ThemeBossConfigCategory.Instance.GetMaxStep(ThemeId);
        }

        public override int GetFirstEnemy()
        {
            return BossId;
        }
        #endregion

    }
}
