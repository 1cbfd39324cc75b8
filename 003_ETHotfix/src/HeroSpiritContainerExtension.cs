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

        /// <summary>
        /// Chapter 1 is always open; a later chapter opens once the plan has reached the full
        /// achievement of the chapter before it. No file fixes this rule: it is read from the
        /// per-chapter maximum the config category keeps (GetMaxAchieveByChapter).
        /// </summary>
        public static bool IsChapterUnlock(this HeroSpiritContainer self, int plan, int chapter)
        {
            if (chapter <= 1)
                return true;
            return self.GetChapterAchieve(plan, chapter - 1) >= HeroSpiritConfigCategory.Instance.GetMaxAchieveByChapter(chapter - 1);
        }
    }
}
