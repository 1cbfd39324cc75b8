/*
 * Loads the gift-pack level table and keeps every row's Score in a list during OnInitialized.
 * GetConfig maps a score back to a row through that list, and EndInit publishes the loaded
 * category through the static Instance.
 */
using ETModel;
using System.Collections.Generic;
using System;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class GiftPacksLevelConfigCategory : ACategory<GiftPacksLevelConfig>
	{
		public static GiftPacksLevelConfigCategory Instance;

        protected List<int> m_Scores = new List<int>();

		protected override void OnInitialized()
		{
            base.OnInitialized();
            foreach (var data in dict)
            {
                m_Scores.Add(data.Value.Score);
            }
        }

        public int GetResetScore()
        {
            // Returns the first collected score; an empty table makes this List indexer throw.
            return m_Scores[0];
        }

        public GiftPacksLevelConfig GetConfig(int score)
        {
            var index = SortHelper.FloorIndex(m_Scores, score);
            // The FloorIndex position plus one is used as the Id, so the lookup assumes the row
            // with Id n sits at list position n-1.
            return Get(index + 1);
        }

        public override System.Type ConfigType { get { return typeof(GiftPacksLevelConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPacksLevelConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
