/*
 * Builds a Group-to-rows map when the table initialises, so GetConfigs can hand back every row of
 * one group at once.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class HalloweenBubbleLevelConfigCategory : ACategory<HalloweenBubbleLevelConfig>
	{
        private Dictionary<int, List<HalloweenBubbleLevelConfig>> m_Dictionary;

		public static HalloweenBubbleLevelConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Dictionary = new Dictionary<int, List<HalloweenBubbleLevelConfig>>();

            dict.Foreach((key, value) => {
                // Creates the list the first time a Group appears, then appends the row, so rows
                // keep the table's iteration order within a group.
                if (!m_Dictionary.ContainsKey(value.Group)) m_Dictionary.Add(value.Group,new List<HalloweenBubbleLevelConfig>());
                m_Dictionary.Add(value.Group, value);
            });
        }

        public List<HalloweenBubbleLevelConfig> GetConfigs(int level)
        {
            // Looks up by Group. An unknown group gives null rather than an empty list, and a
            // known group returns the stored list itself.
            if (m_Dictionary.ContainsKey(level))
            {
                return m_Dictionary[level];
            }
            return null;
        }

        public override System.Type ConfigType { get { return typeof(HalloweenBubbleLevelConfig); } }
        public override string ConfigFile { get { return "Theme/HalloweenBubbleLevelConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
