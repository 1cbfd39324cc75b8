/*
 * Runs a player battle on a theme hero chapter. OnConfig or FillData set the theme id, chapter
 * number and progress. OnEnterBattle, after the base entry, fixes the battle time, loads the
 * chapter config, copies its level and chapter into BattleInfo and logs the three values.
 */
namespace ETHotfix
{
    using ETModel;

    public class ThemeHeroPVPBattleField : PlayerBattleField
    {
        #region 属性

        public override BattleType BattleType => BattleType.ThemeHeroPVP;
        public override TeamType TeamType => TeamType.ThemeHero;

        public int ThemeId;
        public int ThemeNo;

        // 进度
        public int ProgValue;

        public override bool CloseTacticsSet => true;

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
        protected override void OnAwake()
        {
            base.OnAwake();
        }
        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();
            this.BattleTime = 180;

            // The chapter config, level and chapter are set after base.OnEnterBattle, so the base
            // entry still sees the previous values. ThemeId and ThemeNo must be set before the
            // battle is entered.
            ThemesConfig themeConfig = ThemesConfigCategory.Instance.Get(ThemeId);
            m_Config = themeConfig.GetCategory2<ThemeChapterConfigCategory>().GetConfig(ThemeNo);
            this.BattleInfo.Level = m_Config.Level;
            this.BattleInfo.Chapter = m_Config.Chapter;
            NextNo = 0;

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
            // Plot playback is reset on every configure; a null args keeps the previous ids and
            // progress.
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
    }
}
