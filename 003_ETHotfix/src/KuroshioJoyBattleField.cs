/*
 * Runs a timed fight against one boss whose HP is restored each time it raises OnDying. FillData
 * stores the boss id and theme in BattleInfo.Other. OnEnterBattle reads the theme back and applies
 * the theme's damage bonus to player units. LoadLevel spawns the boss and places it, and
 * OnBossDying resets the enemy HP pool and refills the boss. RefreshUnitCache gives the per-hero
 * bonus again when a unit's cache is rebuilt, and ExportQuickData writes the theme into full
 * exports.
 */
using ETModel;

namespace ETHotfix
{
    public class KuroshioJoyBattleField : BaseBattleField
    {
        /// <summary>
        /// Set only in OnEnterBattle from BattleInfo.Other "Theme"; LoadLevel and RefreshUnitCache
        /// use it as the KuroshioAdditionConfig key.
        /// </summary>
        public int ThemeId;

        public override BattleType BattleType => BattleType.KuroshioJoy;

        public override TeamType TeamType => TeamType.BossBoos;

        public override bool AlwaysWin => true;


        public override bool BeforeBattleResult => true;

        public override bool PreJumpBeforeFight => true;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // The boss reference and its OnDying subscription are set up by LoadLevel; clearing it
            // here stops later code from reaching a disposed unit.
            Boss = null;
        }

        protected override void OnEnterBattle()
        {
            ThemeId = BattleInfo.Other.QueryInt("Theme");
            
            var kuroshioAddition = KuroshioAdditionConfigCategory.Instance.Get(ThemeId);
            if (kuroshioAddition != null)
            {
                // Type 0 gives the bonus to specific heroes listed by UnitId in AddArray; Type 1
                // treats each AddArray entry as a UnitRace and buffs the whole player camp for
                // that race. Any other Type adds nothing.
                switch (kuroshioAddition.Type)
                {
                    case 0:
                        var teams = GetCampTeams(BattleCamp.Player);
                        if (teams != null)
                        {
                            for (int i = 0; i < teams.Count; i++)
                            {
                                var team = teams[i];
                                if (team == null)
                                {
                                    continue;
                                }
                                var units = team.GetUnitDatas();
                                if (units != null)
                                {
                                    for (int j = 0; j < units.Count; j++)
                                    {
                                        // Only heroes count, and the break below stops at the
                                        // first match, so each team gets the bonus on at most one
                                        // unit in this pass.
                                        if (units[j].IsHero && kuroshioAddition.AddArray.Contains(units[j].UnitId))
                                        {
                                            SingleComponent<GlobalAttrHelper>.Instance.Invoke(units[j].BattleData, "Damage", kuroshioAddition.BuffValue, 17L);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case 1:
                        for (var i = 0; i < kuroshioAddition.AddArray.Length; i++)
                        {
                            // The attribute key is built from the enum member's name, so an entry
                            // whose UnitRace member is named R gives the key "RDamage".
                            var unitRace = kuroshioAddition.AddArray[i];
                            RefreshCampAttr(BattleCamp.Player, $"{(UnitRace)unitRace}Damage", kuroshioAddition.BuffValue, 17L);
                        }
                        break;
                }
            }
            // The 90-second limit is set before base.OnEnterBattle, so the base code sees it.
            BattleTime = 90;
            FillLogDb.SetInt("theme", ThemeId);
            FillLogDb.SetInt("boss", BattleInfo.Other.QueryInt("BossID"));
            base.OnEnterBattle();
        }

        /// <summary>
        /// Values are parked in BattleInfo.Other instead of fields, and OnEnterBattle and LoadLevel
        /// read them back from there.
        /// </summary>
        public override void FillData(DData data)
        {
            BattleInfo.Other.SetInt("BossID", data.QueryInt("boss"));
            BattleInfo.Other.SetInt("Theme", data.QueryInt("theme"));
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
                var kuroshioAddition = KuroshioAdditionConfigCategory.Instance.Get(ThemeId);
                // The pool is fixed here and does not depend on the boss config. The same value is
                // restored in OnBossDying.
                SetEnemyMaxHp(1073741823L);

                var level = kuroshioAddition.BossLevel;
                var bossCongfig = UnitConfigCategory.Instance.Get(BattleInfo.Other.QueryInt("BossID"));
                var unitData = BattleUnit.CreateEnemyUnitData(bossCongfig.Id, level, 0);
                // The boss's own HP attribute is overwritten with the pool value, so its unit HP
                // and the enemy pool start out equal.
                unitData.BattleData.SetSpecialAttr("Hp", (Fix64)GetEnemyMaxHp(), false);
                // Integer division puts the boss in the middle row, e.g. a max row of 5 gives row
                // 2.
                var row = SingleComponent<MapComponent>.Instance.GetMaxRow(unitData.Site) / 2;
                Boss = BattleUnit.LoadEnemy(row, unitData, LevelBirthDirect.None);
                DamageUnit = Boss.Id;
                if (unitData.IsCanMoveUnit)
                {
                    var pos = Boss.Position;
                    // Melee bosses sit at the map limit shifted by attack reach minus body width
                    // plus 2: limit 10, AtkArea 3, width 4 gives x = 11. Ranged bosses stand at
                    // the castle's x plus castle width plus their reach: x 0, width 5, AtkArea 6
                    // gives x = 11.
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

                // Without this handler the boss could die and the fight would end on its death
                // instead of going on.
                Boss.OnDying += OnBossDying;
                MsgManager.Publish("MonsterAppear", bossCongfig.Id, level);
                
                // If preloading fails, the load state is not refreshed and "AfterLoadBoss" is not
                // published.
                if (!await BattleInfo.PreloadBattle()) return;
                RefreshLoadState();
                BattleField.MsgManager.Publish("AfterLoadBoss", Boss.Id);
            }
            catch (System.Exception e)
            {
                // LoadLevel runs as a fire-and-forget coroutine, so errors are only logged here
                // and never reach OnLoad.
                Log.Error(e);
            }
        }

        /// <summary>
        /// Resets both the pool and the spent amount, then refills the boss and its team HP
        /// display, so each "death" starts a fresh full bar.
        /// </summary>
        private void OnBossDying()
        {
            SetEnemyMaxHp(1073741823L);
            SetEnemyCostHp(0);
            // The pool value is smaller than int.MaxValue, so the (int) cast keeps it unchanged.
            Boss.UnitData.BattleData.SetSpecialAttr("Hp", (Fix64)(int)GetEnemyMaxHp(), false);
            Boss.LifeComponent.FillHp();
            BattleField.RefreshTeamHp(Boss.TeamData, 0, false);
        }
        #endregion

        /// <summary>
        /// Repeats the Type 0 hero bonus from OnEnterBattle for a unit whose cache is rebuilt. Null
        /// units and non-heroes get only the base refresh.
        /// </summary>
        public override void RefreshUnitCache(SubUnit unit)
        {
            base.RefreshUnitCache(unit);
            var unitData = unit?.UnitData;
            if(unitData == null || !unitData.IsHero) return;

            var kuroshioAddition = KuroshioAdditionConfigCategory.Instance.Get(ThemeId);
            if (kuroshioAddition == null || kuroshioAddition.Type != 0) return;
            // Matches on UnitId and breaks after the first hit, so the bonus is applied once per
            // call.
            for (int i = 0; i < kuroshioAddition.AddArray.Length; i++)
            {
                var unitId = kuroshioAddition.AddArray[i];
                if (unit.UnitId == unitId)
                {
                    SingleComponent<GlobalAttrHelper>.Instance.Invoke(unit.BattleData, "Damage", kuroshioAddition.BuffValue, 17L);
                    break;
                }
            }
        }

        public override DData ExportQuickData(bool isFull = true)
        {
            var data = base.ExportQuickData(isFull);
            // Quick exports made with isFull false carry no theme.
            if (isFull)
            {
                data.SetInt("theme", ThemeId);
            }

            return data;
        }
    }


}
