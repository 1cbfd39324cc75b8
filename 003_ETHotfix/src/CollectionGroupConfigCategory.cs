/*
 * Indexes collectible sets two ways after loading: each member collectible id maps to its set id,
 * and each set's Skill maps to the set id. Lookups return 0, an empty list or null when nothing
 * matches, and Instance is published in EndInit.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class CollectionGroupConfigCategory : ACategory<CollectionGroupConfig>
    {
        private Dictionary<int, int> m_Collection2Group;

        private Dictionary<int, int> m_Skill2Group;

        public static CollectionGroupConfigCategory Instance;

        public ICollection<int> Skills => m_Skill2Group.Keys;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Skill2Group = new Dictionary<int, int>();
            m_Collection2Group = new Dictionary<int, int>();
            // Dictionary.Add throws if a collectible id appears more than once across all sets.
            // The skill map uses the indexer instead, so when sets share a skill, whichever set is
            // visited last wins.
            dict.Foreach((key) =>
            {
                CollectionGroupConfig config = dict[key];
                foreach (int collection in config.Collections)
                {
                    m_Collection2Group.Add(collection, config.Id);
                }
                m_Skill2Group[config.Skill] = config.Id;
            });
        }

        public int GetGroupByCollection(int collection)
        {
            if (m_Collection2Group.TryGetValue(collection, out int key))
            {
                return key;
            }

            return 0;
        }

        /// <summary>
        /// Takes a collectible id, not a set id, and returns every member of that collectible's
        /// set, itself included.
        /// </summary>
        public List<int> GetCollectionsById(int collection)
        {
            if (m_Collection2Group.TryGetValue(collection, out int key))
            {
                return GetCollections(key);
            }

            return new List<int>();
        }

        public List<int> GetCollections(int group)
        {
            // Returns the set's own Collections list rather than a copy; an unknown set gives a
            // fresh empty list.
            return Get(group)?.Collections ?? new List<int>();
        }

        public int GetSkillGroup(int skill)
        {
            if (m_Skill2Group.TryGetValue(skill, out int key))
            {
                return key;
            }

            return 0;
        }

        public CollectionGroupConfig GetSkillGroupConfig(int skill)
        {
            if (m_Skill2Group.TryGetValue(skill, out int key))
            {
                return Get(key);
            }

            return null;
        }

        public int GetSkillMaxStar(int skill)
        {
            return GetSkillGroupConfig(skill)?.MaxLevel ?? 0;
        }

        public override System.Type ConfigType => typeof(CollectionGroupConfig);

        public override string ConfigFile => "Collection/CollectionGroupConfig";

        public override void EndInit()
        {
            base.EndInit();

            Instance = this;
        }
    }
}
