/*
 * PVP variant of the theme hero play. It keeps the same verification, limit and fill fields, and
 * adds an enemy team built from config.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 神子试炼玩法PVP
    /// </summary>
    public class BattleArgs_ThemeHeroPVP : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.None;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var themeId = args.QueryInt("id");
            var themeNo = args.QueryInt("no");
            Theme theme = player.Role.GetTheme(themeId);
            var data = new DData();
            data.SetInt("cpt", player.Profile.BattleChapter);
            data.SetInt("lv", themeNo);
            data.SetInt("tId", themeId);
            data.SetInt("tNo", themeNo);
            data.SetInt("pv", theme.ProgValue);

            // The chapter config for the request no is found through the theme's ThemesConfig
            // entry. Its PvpId selects a level in the 260000 group, and that level's team is
            // written into the record as eteam.
            var themeConfig = ThemesConfigCategory.Instance.Get(themeId).GetCategory2<ThemeChapterConfigCategory>().GetConfig(themeNo);
            var levelConfig = SingleComponent<LevelHelper>.Instance.GetLevel(260000, themeConfig.PvpId);
            var eTeam = SingleComponent<LevelHelper>.Instance.GetLevelTeam(levelConfig);
            battleDb.SetData("eteam", eTeam);
            return data;
        }
    }
}
