/*
 * Runs a theme hero troops battle. OnConfig or FillData set the theme id, chapter number and
 * progress. InitTroopsConfigs uses them to load the chapter config and its troop list and to set
 * the level and chapter. OnEnterBattle logs the three values under the keys FillData reads.
 */
namespace ETHotfix
{
    using ETModel;
    using DamageDict = SerializableDictionary<int, SerializableStructure<DamageRecord>>;

    public class ThemeHeroBattleField : TroopsBattleField
    {
        #region 属性

        public int ThemeId;
        public int ThemeNo;

        // 进度
        public int ProgValue;

        public override BattleType BattleType => BattleType.ThemeHero;
        public override TeamType TeamType => TeamType.ThemeHero;
        public override bool BeforeBattleResult => BattleInfo?.Player?.IsUnlock(UnlockKind.Theme) ?? false;

        public override bool NoOuterAttrs => true;

        public int NextNo { get; set; }

        protected bool m_PlayPlot;
        public bool PlayPlot => m_PlayPlot;

        protected ThemeChapterConfig m_Config;

        public ThemeChapterConfig Config
        {
            get { return m_Config; }
        }

        #endregion
        /// <summary>
        /// ThemeId and ThemeNo must already be set. This also fills m_Config, which GetLevelRandom
        /// needs.
        /// </summary>
        protected override void InitTroopsConfigs()
        {
            ThemesConfig themeConfig = ThemesConfigCategory.Instance.Get(ThemeId);
            m_Config = themeConfig.GetCategory2<ThemeChapterConfigCategory>().GetConfig(ThemeNo);
            m_TroopsConfigs = themeConfig.GetCategory3<TroopsConfigCategory>().GetDatas(m_Config.No);
            this.BattleInfo.Level = m_Config.Level;
            this.BattleInfo.Chapter = m_Config.Chapter;
            NextNo = 0;
        }
        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();

            FillLogDb.SetInt("tId", ThemeId);
            FillLogDb.SetInt("tNo", ThemeNo);
            FillLogDb.SetInt("pv", ProgValue);
        }

        public override void FillData(DData data)
        {
            base.FillData(data);
            ThemeId = data.QueryInt("tId", 0);
            ThemeNo = data.QueryInt("tNo", 0);
            ProgValue = data.QueryInt("pv", 0);
        }
        protected override void OnConfig(object args)
        {
            // Plot playback is reset on every configure, even when args is null, which keeps the
            // previous ids.
            m_PlayPlot = false;
            if (args == null)
            {
                return;
            }

            // args must be an int[] of theme id, chapter number and progress, in that order.
            var argsd = (int[])args;
            ThemeId = argsd[0];
            ThemeNo = argsd[1];
            ProgValue = argsd[2];
        }
        protected override RandomX GetLevelRandom()
        {
            // Seeded with the chapter number, so the level random is the same on every run of that
            // chapter.
            return new RandomX(m_Config.No);
        }
    }
}
