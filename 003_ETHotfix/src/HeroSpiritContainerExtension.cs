using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Keeps the container's per-plan totals (achievement by chapter and plan, attributes) in step
    /// with the records added and removed, the way HeroSpiritEnsExtension.AfterEnsRefresh does on
    /// a change.
    /// </summary>
    public static partial class HeroSpiritContainerExtension
    {
        public static void Awake(this HeroSpiritContainer self)
        {
            self.Bind();
        }

        public static void Bind(HeroSpiritContainer self, HeroSpiritEns ens, bool add)
        {
            var config = ens.Config();
            int plan = ens.Plan;
            int achieve = add ? ens.CalAchieve() : -ens.Achieve;
            // Removal takes off the star the stored Achieve stands for; adding starts from nothing.
            if (!add)
                config.RefreshAttr(self.GetTotalAttr(plan), ens.CalStar(), false);
            ens.Achieve = add ? achieve : 0;
            if (!config.IsSkill())
            {
                var chapterDict = self.GetChapterAchieveDict(plan);
                chapterDict[config.Chapter] = chapterDict.GetValueOrDefault(config.Chapter, 0) + achieve;
                self.AddTotalAchieve(plan, achieve);
            }
            if (add)
                config.RefreshAttr(self.GetTotalAttr(plan), ens.IsActive ? ens.Star : -1, true);
        }
    }
}
