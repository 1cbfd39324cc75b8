/*
 * Extension methods on TohnoInfo that store three star bits per chapter level and track daily
 * wipe-outs. Star totals for a level, a chapter and all chapters are sums over CheckStatBit, and
 * the wipe-out helpers read WipeOutCount, which UpdateDaily resets to zero.
 */
using ETModel;

namespace ETHotfix
{
    public static class TohnoInfoExtension
    {
        
        public static void UpdateDaily(this TohnoInfo self)
        {
            self.WipeOutCount = 0;
        }

        #region 星级
        /// <summary>
        /// Copies bits 0 to 2 of bit into the level's star flags: a mask of 5 sets stars 0 and 2
        /// and clears star 1. Higher bits are ignored.
        /// </summary>
        public static void SetTohnoBit(this TohnoInfo self, int chapter, int level, int bit)
        {
            for (int i = 0; i < 3; i++)
            {
                self.SetStatBit(chapter, level, i, bit.CheckBit(i));
            }
        }

        public static int GetTohnoStarByLevel(this TohnoInfo self, int chapter, int level)
        {
            int star = 0;
            for (int s = 0; s < 3; s++)
            {
                star += self.CheckStatBit(chapter, level, s) ? 1 : 0;
            }
            return star;
        }

        public static int GetStatBitByChapter(this TohnoInfo self, int chapter, int level)
        {
            int bit = 0;
            for (int s = 0; s < 3; s++)
            {
                bit.SetBit(s, self.CheckStatBit(chapter, level, s));
            }
            return bit;
        }

        public static int GetTohnoStarByChapter(this TohnoInfo self, int chapter)
        {
            // Levels run from 1 to 12, and 12 levels with 3 stars each give the 36 that
            // ChecktMaxStar tests for.
            int max_level = 12;
            int star = 0;
            for (int i = 1; i <= max_level; i++)
            {
                star += GetTohnoStarByLevel(self, chapter, i);
            }
            return star;
        }

        public static bool ChecktMaxStar(this TohnoInfo self, int chapter)
        {
            int star = GetTohnoStarByChapter(self, chapter);
            return star >= 36;
        }

        public static int GetTohnoAllStarEx(this TohnoInfo self)
        {
            int star = 0;
            // Adds every chapter listed in the config, played or not.
            foreach (var config in TohnoConfigCategory.Instance.Values)
            {
                star += GetTohnoStarByChapter(self, config.Id);
            }

            return star;
        }
        #endregion

        #region 扫荡
        public static int GetTohonWipeOutCount(this TohnoInfo self)
        {
            // Ten wipe-outs a day, less those already used since UpdateDaily.
            return 10 - self.WipeOutCount;
        }

        /// <summary>
        /// The price is picked by the number of uses so far: with WipeOutCount at 3, the cost is
        /// WipeOut[3]. Returns 0 when no uses remain, the chapter has no config, or the table is
        /// too short.
        /// </summary>
        public static int GetTohonWipeOutDiamond(this TohnoInfo self, int chapter)
        {
            if (self.GetTohonWipeOutCount() > 0)
            {
                var config = TohnoConfigCategory.Instance.Get(chapter);
                if (config != null && config.WipeOut.Length > self.WipeOutCount)
                {
                    return config.WipeOut[self.WipeOutCount];
                }
            }

            return 0;
        }

        #endregion
    }
}
