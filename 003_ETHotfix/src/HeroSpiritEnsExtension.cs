/*
 * Keeps a hero spirit's achievement points, its star and the container's totals in step.
 * CalAchieve turns the star into points, and CalStar turns points back into a star.
 * AfterEnsRefresh uses both to take the old attribute share out of the plan's totals and put the
 * new one in, with chapter and total achievement adjusted by the difference.
 */
using ETModel;
using Google.Protobuf.Collections;

namespace ETHotfix
{
    public static class HeroSpiritEnsExtension
    {
        /// <summary>
        /// 兵魂配置
        /// </summary>
        public static HeroSpiritConfig Config(this HeroSpiritEns self)
        {
            return HeroSpiritConfigCategory.Instance.Get(self.ClassId);
        }

        /// <summary>
        /// 兵魂赋值前
        /// </summary>
        public static void AfterEnsRefresh(HeroSpiritEns self, DData data, bool incremental)
        {
            HeroSpiritContainer container = self.Container as HeroSpiritContainer;
            if (container == null)
                return;
            //属性计算
            int heroAch = self.CalAchieve();
            // When the points are unchanged, the totals already match and nothing is redone.
            if (self.Achieve == heroAch)
            {
                return;
            }
            int plan = self.Plan;
            var config = self.Config();
            int preAch = self.Achieve;
            int dif = heroAch - preAch;
            var totalAttr = container.GetTotalAttr(plan);
            // The star passed here is worked out from the old Achieve, so this call must come
            // before Achieve is overwritten below.
            config.RefreshAttr(totalAttr, self.CalStar(), false);
            self.Achieve = heroAch;
            if (!config.IsSkill())
            {
                var chapterDict = container.GetChapterAchieveDict(plan);
                int chapterID = config.Chapter;
                if (!chapterDict.ContainsKey(chapterID))
                {
                    chapterDict[chapterID] = 0;
                }
                // Example: if the points go from 15 to 25, dif is 10, and both the chapter total
                // and the plan total grow by 10; a drop gives a negative dif.
                chapterDict[chapterID] += dif;
                container.AddTotalAchieve(plan, dif);
            }
            // An inactive spirit passes -1, the same value CalStar gives for zero points.
            config.RefreshAttr(totalAttr, self.IsActive ? self.Star : -1, true);
        }

        /// <summary>
        /// 计算兵魂成就点
        /// </summary>
        public static int CalAchieve(this HeroSpiritEns self)
        {
            if (!self.IsActive)
            {
                return 0;
            }
            var config = self.Config();
            if (config.IsSkill())
            {
                return self.Star;
            }
            // Example: with Achieve 10 and StarAchieve 5, a star of 3 gives 10 + 5*3 = 25 points.
            return config.Achieve + config.StarAchieve * self.Star;
        }

        /// <summary>
        /// 计算兵魂星级
        /// </summary>
        public static int CalStar(this HeroSpiritEns self)
        {
            if (self.Achieve <= 0)
            {
                return -1;
            }
            HeroSpiritConfig config = self.Config();
            if (config.IsSkill())
            {
                return self.Achieve;
            }
            if (self.Achieve == config.Achieve || config.StarAchieve <= 0)
            {
                return 0;
            }
            // This is the inverse of CalAchieve: 25 points with Achieve 10 and StarAchieve 5 give
            // (25-10)/5 = 3, with integer division rounding down.
            return (self.Achieve - config.Achieve) / config.StarAchieve;
        }
    }
}
