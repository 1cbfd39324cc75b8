/*
 * Collects theme rows that share a Group. Create takes the group Id from a first row, Add appends
 * rows without checking their Group, and Datas exposes the internal list rather than a copy.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class ThemeGroupData : IGroupData<ETHotfix.ThemeConfig>
    {
        public int Id { get;private set; }
        public List<ThemeConfig> Datas { get { return m_Datas; } }
        public static ThemeGroupData Create(ThemeConfig config)
        {
            return new ThemeGroupData()
            {
                Id = config.Group,
            };
        }
        List<ThemeConfig> m_Datas = new List<ThemeConfig>();
        public void Add(ThemeConfig config)
        {
            m_Datas.Add(config);
        }
    }
}
