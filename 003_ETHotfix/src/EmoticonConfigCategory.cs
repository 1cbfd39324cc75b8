/*
 * Loads the emoticon table and lists the Ids of enabled emoticons by Group. Callers can fetch one
 * group's members or, with group 0, every key.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ETModel;

    [Config(-1073741568)]
    public class EmoticonConfigCategory : ACategory<EmoticonConfig>
    {
        protected Dictionary<int, List<int>> m_Groups;
        public static EmoticonConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, List<int>>();
            foreach (var value in this.dict.Values)
            {
                if (!value.Disable)
                {
                    // Disabled rows are skipped here, so they never appear in any group list.
                    m_Groups.Add(value.Group, value.Id);
                }
            }
        }

        public List<int> GetGroup(int group)
        {
            // Group 0 bypasses m_Groups and returns a new list of every key in dict, disabled rows
            // included.
            if (group == 0)
            {
                return this.dict.Keys.ToList();
            }

            return m_Groups.Get(group);
        }

        #region 实现接口
        public override Type ConfigType => typeof(EmoticonConfig);
        public override string ConfigFile => "EmoticonConfig";
        #endregion 实现接口

        public override void EndInit()
        {
            base.EndInit();
            EmoticonConfigCategory.Instance = this;
        }
    }
}
