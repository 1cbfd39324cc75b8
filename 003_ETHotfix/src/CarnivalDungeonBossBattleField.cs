/*
 * Runs a staged theme boss. The boss starts with the first stage's HP, and each time it is dying
 * before the last stage, the next stage's HP is added to the enemy pool and the boss is refilled.
 * Step counts the current stage and indexes the degree's stage list in the theme's dungeon config.
 * FillData and OnConfig supply the theme and degree, LoadLevel (started by OnLoad) spawns and
 * places the boss, and the boss id is kept in BattleInfo.Other under BossID for logging and
 * GetFirstEnemy.
 */
using ETModel;

namespace ETHotfix
{
    public class CarnivalDungeonBossBattleField : BaseBattleField
    {
        public int Step;
        public int ThemeId;
        protected int m_Degree;
        public override BattleType BattleType => BattleType.CarnivalDungeonBoss;
        public override TeamType TeamType => TeamType.SceneBattle;
        public override bool BeforeBattleResult => BattleInfo?.Player?.IsUnlock(123) ?? false;
        public override bool AlwaysWin => true;
        public override bool IsBossDamage => true;
        public int Degree => m_Degree;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Step goes back to 1, the same value LoadLevel starts from.
            Step = 1;
            Boss = null;
        }

        protected override void OnEnterBattle()
        {
            BattleTime = 90;
            FillLogDb.SetInt("tId", ThemeId);
            FillLogDb.SetInt("degree", Degree);
            FillLogDb.SetInt("boss",BattleInfo.Other.QueryInt("BossID"));
            FillLogDb.SetInt("lv", (int)BattleInfo.Level);
            base.OnEnterBattle();
        }

        public override void FillData(DData data)
        {
            base.FillData(data);
            ThemeId = data.QueryInt("tId");
            m_Degree = data.QueryInt("degree");
            BattleInfo.Level =data.QueryInt("lv");
            BattleInfo.Other.SetInt("BossID", data.QueryInt("boss"));
        }

        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                int[] values = (int[])args;
                ThemeId = values[0];
                m_Degree = values[1];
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
                Step = 1;
                // Degree and level combine into the group key; for example, degree 2 and level 3
                // give 23.
                int level = m_Degree * 10 + BattleInfo.Level;
                ThemesConfig themes = ThemesConfigCategory.Instance.Get(ThemeId);
                var category = themes.GetCategory3<CarnivalDungeonLevelConfigCategory>();
                CarnivalDungeonLevelConfig carnivalDungeonLevelConfig = category.GetGroup(level);
                // Step is 1 at this point, so the pool starts at the first stage's Damage value.
                SetEnemyMaxHp(GetBossConfigValue());

                // The boss unit comes from the theme's RefConfig and is stored under BossID,
                // overwriting any value FillData put there.
                int bossId = themes.RefConfig;
                BattleInfo.Other.SetInt("BossID", bossId);
                UnitConfig config = UnitConfigCategory.Instance.Get(bossId);
                UnitData data = BattleUnit.CreateEnemyUnitData(config.Id, carnivalDungeonLevelConfig.Level);
                data.BattleData.SetSpecialAttr(RoleSpecialAttrMark.Hp, (int)GetEnemyMaxHp(), false);
                int middle = SingleComponent<MapComponent>.Instance.GetMaxRow(data.Site) / 2;
                Boss = BattleUnit.LoadEnemy(middle, data, birthDirect: LevelBirthDirect.None);
                DamageUnit = Boss.Id;
                if (data.IsCanMoveUnit)
                {
                    var pos = Boss.Position;
                    if (Boss.RefData.IsClose)
                    {
                        var limit = Boss.GetMapLimit(true, true, true);
                        pos.x = limit + Boss.UnitData.AtkArea - Boss.FullBodyWidth + 2;
                    }
                    else
                    {
                        Fix64 halfBodyWidth = BattleUnit.Castle.FullBodyWidth;
                        halfBodyWidth += Boss.UnitData.AtkArea;
                        pos.x = BattleUnit.Castle.Position.x + halfBodyWidth;
                    }
                    Boss.Position = pos;
                    Boss.RefreshPos();
                }
                
                Boss.OnDying += OnBossDying;
                MsgManager.Publish(BattleMsg.MonsterAppear, config.Id, carnivalDungeonLevelConfig.Level);
                // If preloading reports false, RefreshLoadState is skipped. OnLoad does not await
                // this method, so errors are only logged.
                var tmp= await BattleInfo.PreloadBattle(false);
                if (!tmp)
                {
                    return;
                }
                RefreshLoadState();
            }
            catch (System.Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Worked case with three stages worth 100, 200 and 300: the pool starts at 100. The first
        /// time the boss is dying, Step becomes 2, the pool grows to 300 and the boss refills to
        /// 200. The second time, Step becomes 3, the pool is 600 and the boss refills to 300. The
        /// third time, Step already equals the stage count, so nothing is refilled.
        /// </summary>
        private void OnBossDying()
        {
            int max = GetMaxStep();
            if (Step >= max)
            {
                return;
            }
            Step++;
            // A box event is published at the boss's centre for each stage passed.
            BattleField.MsgManager.Publish(BattleMsg.DailyBossCreateBox, Boss.CenterPos);
            if (Step <= max)
            {
                long tempHp = GetBossConfigValue();
                AddEnemyMaxHp(tempHp);
                Boss.UnitData.BattleData.SetSpecialAttr(RoleSpecialAttrMark.Hp, (int)tempHp, false);
                Boss.LifeComponent.FillHp();
                BattleField.RefreshTeamHp(Boss.TeamData, 0);
            }
        }

        public override DData ExportQuickData(bool isFull = true)
        {
            // Only the degree is added on a full export.
            DData data = base.ExportQuickData(isFull);
            if (isFull)
            {
                data.SetInt("degree", Degree);
            }
            return data;
        }

        /// <summary>
        /// Step must stay between 1 and the stage count, since Step - 1 indexes the degree's stage
        /// list from zero.
        /// </summary>
        private long GetBossConfigValue()
        {
            var repoCategory = ThemesConfigCategory.Instance.Get(ThemeId).GetCategory() as CarnivalDungeonConfigCategory;
            return repoCategory.GetGroup(m_Degree).Configs[Step - 1].Damage;
        }

        /// <summary>
        /// The stage count is the length of the degree's stage list in the theme's dungeon config.
        /// </summary>
        public int GetMaxStep()
        {
            var repoCategory = ThemesConfigCategory.Instance.Get(ThemeId).GetCategory() as CarnivalDungeonConfigCategory;
            return repoCategory.GetGroup(m_Degree).Configs.Count;
        }

        public override int GetFirstEnemy()
        {
            return BattleInfo.Other.QueryInt("BossID");
        }
    }
}
