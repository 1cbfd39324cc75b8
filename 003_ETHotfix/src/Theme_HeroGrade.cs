/*
 * Hero grade theme. Hero quality events raise the theme's ProgValue to the best quality seen for
 * the tracked hero. Manual claims grant a level's basic bonus. On close, every finished and
 * unclaimed level's basic bonus is merged and sent.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 武将达标
    /// </summary>
    public class Theme_HeroGrade : Theme_Expired
    {
        protected override void OnInitialized()
        {
            // Event 10005 delivers the role, the hero class id and its new quality.
            Game.EventSystem.Register<Role, int, int>(10005, RoleHeroQuality);
        }

        protected override void OnDispose()
        {
            Game.EventSystem.UnRegister(10005, new System.Action<Role, int, int>(RoleHeroQuality));
        }

        private void RoleHeroQuality(Role role, int classId, int quality)
        {
            // Skipped only when the hero differs from Config.RefConfig and the GroupId has no hero
            // favor config.
            if (classId != Config.RefConfig && !ThemeHeroFavorConfigCategory.Instance.Contains(Config.GroupId)) return;
            Theme theme = role.GetTheme(Index);
            if (theme != null)
            {
                ThemeHeroFavorConfig heroFavorConfig = ThemeHeroFavorConfigCategory.Instance.Get(Config.GroupId);
                // With a favor config, only the hero at index ProgValue2 of HeroList counts. Any
                // other class id is ignored.
                if (heroFavorConfig != null && heroFavorConfig.HeroList[theme.ProgValue2] != classId) return;
                // Progress only moves up: a quality that is not greater than the stored one leaves
                // ProgValue unchanged.
                if (quality.IsQualityGreater(theme.ProgValue))
                {
                    theme.ProgValue = quality;
                }
            }
        }

        public override string DoBonus(Role role, int no)
        {
            Theme theme = role.GetTheme(Index);
            if (theme == null)
                return "Activity_Expired";

            // Marked claimed before the grant, as in the other claim paths. Only the basic bonus
            // entry of the level is given.
            theme.SetBonused(no, true);
            ThemeConfig config = theme.GetConfig(no);
            role.GiveBonus(config.GetBasicBonusInfo(), Name);
            LogToDB(role, no, false, false);

            return null;
        }

        protected override void DoExpiredBonus(Role role, Theme theme, bool expired = true)
        {
            var configs = theme.GetConfigs();

            if (configs != null)
            {
                BonusInfos bonuses = (BonusInfos)BonusInfos.Create();
                foreach (var item in configs)
                {
                    // Key 0 is skipped. Each other level must be finished and unclaimed to be
                    // paid.
                    if (item.Key != 0 && !theme.IsBonused(item.Key) && theme.IsFinish(item.Key))
                    {
                        theme.SetBonused(item.Key, true);
                        LogToDB(role, item.Key, expired, false);
                        bonuses.Add(item.Value.GetBasicBonusInfo());
                    }
                }
                if (!bonuses.IsEmpty)
                {
                    SendBonus(role, theme, bonuses.Export(), expired);
                }
            }
        }
    }
}
