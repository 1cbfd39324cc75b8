/*
 * Void battle against up to five enemy waves, chosen by a boss index and the level number.
 * OnConfig or the FillData paths set the boss, theme and base indexes, and OnEnterBattle writes
 * them to FillLogDb under the same keys that FillData and PreFillOtherData read back. GetTeamDb
 * maps the boss index to a level block and the level number to five consecutive battle ids, and it
 * loads the enemy team for the requested wave from LevelHelper. When the battle ends, OverBattle
 * records end-of-battle team caches, and it includes the enemy cache only on a loss.
 */
using ETModel;

namespace ETHotfix {
    /// <summary>
    /// 虚空战场
    /// </summary>
    public class VoidClashBattleField : PlayerBattleField {
        /// <summary>
        /// 1 to 9 selects a level block in GetTeamDb. Any other value leaves the level id at 0.
        /// </summary>
        public int m_BossIndex;
        public int BaseIndex;
        public int ThemeId;

        #region 重写属性
        public override BattleType BattleType { get { return BattleType.VoidClash; } }

        public override bool BeforeBattleResult { get { return true; } }

        public override bool PreJumpBeforeFight { get { return true; } }

        public override bool CloseTacticsSet { get { return true; } }

        public override bool OverIfAnyFail { get { return true; } }
        /// <summary> 是否回放战 ，闪避计算方式不同 </summary>
        public override bool IsReplay { get { return true; } }
        #endregion


        protected override void OnAwake() {
            base.OnAwake();
        }

        protected override void OnEnterBattle() {
            FillLogDb.SetInt("cpt", BattleInfo.Chapter);
            FillLogDb.SetInt("lv", BattleInfo.Level);
            FillLogDb.SetInt("bossIndex", m_BossIndex);
            FillLogDb.SetInt("baseIndex", BaseIndex);
            FillLogDb.SetInt("Theme", ThemeId);
            FillLogDb.SetInt("overwave", BattleField.BattleInfo.Wave);
            base.OnEnterBattle();
            // This is assigned after the base entry logic has run, so this battle length is the
            // value left in place.
            BattleTime = 180;
        }

        public override void OverBattle() {
            if (!IsWin) {
                // The enemy team cache is saved only when the battle was lost, while the own team
                // cache is saved on every outcome.
                FillLogDb.SetData("eteamcacheEnd", GetTeamCache(true));
            }
            FillLogDb.SetData("teamcacheEnd", GetTeamCache(false));
            base.OverBattle();
        }

        protected override string GetCacheUnitKey(UnitData unitData) {
            // Cached units are keyed by their UnitIID, converted to a string by
            // BattleValueComponent.
            return SingleComponent<BattleValueComponent>.Instance.Long2Str(unitData.UnitIID);
        }

        protected override DData GetTeamUnitCache(SubUnit unit) {
            if (unit == null) {
                return null;
            }
            // Armor units are left out of the team cache, as are null units.
            if (unit.IsArmor) {
                return null;
            }
            return base.GetTeamUnitCache(unit);
        }

        public override DData GetTeamDb(BattleCamp battleCamp, int wave = 1) {
            if (battleCamp == BattleCamp.Enemy) {
                // Five waves at most, matching the five ids from GetVoidClashBattleId.
                if (wave > 5) {
                    return null;
                }
                int levelId = 0;
                switch (m_BossIndex) {
                    case 1:
                        // Boss indexes 1 to 9 map to 380000 through 388000 in steps of 1000.
                        levelId = 380000;
                        break;
                    case 2:
                        levelId = 381000;
                        break;
                    case 3:
                        levelId = 382000;
                        break;
                    case 4:
                        levelId = 383000;
                        break;
                    case 5:
                        levelId = 384000;
                        break;
                    case 6:
                        levelId = 385000;
                        break;
                    case 7:
                        levelId = 386000;
                        break;
                    case 8:
                        levelId = 387000;
                        break;
                    case 9:
                        levelId = 388000;
                        break;
                }
                int[] levelBattleIds = GetVoidClashBattleId();
                if (levelBattleIds.Length < wave) {
                    return null;
                }
                // Wave n uses the n-th of the five battle ids. For example, at Level 23 wave 2
                // uses id 12.
                LevelConfig config = SingleComponent<LevelHelper>.Instance.GetLevel(levelId, levelBattleIds[wave - 1]);
                DData db = SingleComponent<LevelHelper>.Instance.GetLevelTeam(config);
                // The wave number is stored in the returned team data, if there is any.
                db?.SetInt("wave", wave);
                return db;
            }
            return base.GetTeamDb(battleCamp, wave);
        }

        public int[] GetVoidClashBattleId() {
            int[] ids = new int[5];
            // The last digit of the level picks a block of five ids, with 0 treated as 10. For
            // example, Level 23 gives 3 * 5 = 15 and ids 11 to 15, and Level 20 gives 50 and ids
            // 46 to 50.
            int temp = (BattleInfo.Level % 10);
            if (temp == 0) temp = 10;
            temp = temp * 5;
            for (var i = 0; i < 5; i++) {
                ids[i] = temp - (5 - i - 1);
            }
            return ids;
        }

        public override DData GetFullTeamDb(BattleCamp battleCamp, int wave = 1) {
            if (battleCamp == BattleCamp.Enemy) {
                DData db = GetTeamDb(battleCamp, wave);
                if (db == null) {
                    return null;
                }
                // Enemy data is wrapped under a "team" key. A missing wave yields null instead of
                // an empty wrapper.
                return new DData("team", db);
            }
            return base.GetFullTeamDb(battleCamp, wave);
        }

        protected override void OnConfig(object args) {
            if (args == null) {
                return;
            }
            // Expects an int[] holding the boss index, theme id and base index, in that order.
            int[] data = (int[])args;
            m_BossIndex = data[0];
            ThemeId = data[1];
            BaseIndex = data[2];
        }

        public override void FillData(DData data) {
            base.FillData(data);
            // The keys match those written in OnEnterBattle, and each value defaults to 0 when its
            // key is missing.
            BattleInfo.Chapter = data.QueryInt("cpt", 0);
            BattleInfo.Level = data.QueryInt("lv", 0);
            m_BossIndex = data.QueryInt("bossIndex", 0);
            ThemeId = data.QueryInt("Theme", 0);
            BaseIndex = data.QueryInt("baseIndex", 0);
        }

        public override void PreFillOtherData(DData data) {
            base.PreFillOtherData(data);
            BattleInfo.Chapter = data.QueryInt("cpt", 0);
            BattleInfo.Level = data.QueryInt("lv", 0);
            m_BossIndex = data.QueryInt("bossIndex", 0);
            ThemeId = data.QueryInt("Theme", 0);
            BaseIndex = data.QueryInt("baseIndex", 0);
        }
    }
}
