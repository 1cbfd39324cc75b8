/*
 * Collects the ExploreConfig rows of one group and picks the row that applies to a chapter and
 * level. A chapter-0 row is kept as the default, and other rows are keyed by their chapter.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class ExploreGroup
    {
        private ExploreConfig m_Config;
        private Dictionary<int, ExploreConfig> m_Chapters;

        public int Id
        {
            get;
            private set;
        }

        public bool Disable
        {
            get;
            private set;
        }

        public ExploreConfig Config
        {
            get { return m_Config; }
        }

        public static ExploreGroup Create(ExploreConfig config)
        {
            return new ExploreGroup { Id = config.Group, Disable = config.Disable };
        }

        /// <summary>
        /// Disabled rows are dropped. A later chapter-0 row replaces the default, while a second
        /// row for the same nonzero chapter makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void Add(ExploreConfig config)
        {
            if (config.Disable)
            {
                return;
            }

            if (config.Chapter == 0)
                m_Config = config;
            else
            {
                if (m_Chapters == null)
                    m_Chapters = new Dictionary<int, ExploreConfig>();
                m_Chapters.Add(config.Chapter, config);
            }
        }

        public ExploreConfig GetConfig(int chapter, int level)
        {
            // A chapter-specific row wins. Without one, or before any was added, the chapter-0
            // default is used, and the same unlock checks as ExploreConfig.Enable may then turn
            // the result into null.
            var config = m_Chapters?.GetValue(chapter) ?? m_Config;
            if (config != null)
            {
                if (chapter < config.UnlockChapter)
                {
                    config = null;
                }
                else if (level < config.UnlockLevel && chapter == config.UnlockChapter)
                {
                    config = null;
                }
            }
            return config;
        }

        /// <summary>
        /// Same lookup, but only the chapter threshold is checked, so inside UnlockChapter a row is
        /// returned at any level.
        /// </summary>
        public ExploreConfig GetConfig(int chapter)
        {
            var config = m_Chapters?.GetValue(chapter) ?? m_Config;
            if (config != null)
            {
                if (chapter < config.UnlockChapter)
                {
                    config = null;
                }
            }
            return config;
        }
    }
}
