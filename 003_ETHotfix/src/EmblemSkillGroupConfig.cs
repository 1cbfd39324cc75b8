/*
 * A plain list of the skill rows that share one Group: Create seeds it with the first row, and
 * AddConfig appends the rest in the order the category visits them.
 */
namespace ETHotfix
{
    using System.Collections.Generic;

    using ETModel;
    public class EmblemSkillGroupConfig
    {
        public List<EmblemSkillConfig> Configs;
        public static EmblemSkillGroupConfig Create(EmblemSkillConfig config)
        {
            return new EmblemSkillGroupConfig()
            {
                Configs = new List<EmblemSkillConfig>() { config }
            };
        }
        public void AddConfig(EmblemSkillConfig config)
        {
            Configs.Add(config);
        }
    }
}
