/*
 * Groups mail rows with a positive UnlockType into per-type lists sorted by UnlockValue.
 * CheckMails posts every row of a type whose UnlockValue equals the value just reached. Rows with
 * UnlockType 0 or less are never indexed, so they are never sent through this path. Instance is
 * set in EndInit.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(4095)]
    public class MailConfigCategory : ACategory<MailConfig>
    {
        public static MailConfigCategory Instance = null;

        private Dictionary<int, List<MailConfig>> m_UnlockMails;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_UnlockMails = new Dictionary<int, List<MailConfig>>();

            foreach (var config in dict.Values)
            {
                if (config.UnlockType > 0)
                {
                    int type = config.UnlockType;
                    if (!m_UnlockMails.ContainsKey(type))
                    {
                        m_UnlockMails[type] = new List<MailConfig>();
                    }
                    m_UnlockMails[type].Add(config);
                }
            }

            foreach (List<MailConfig> list in m_UnlockMails.Values)
            {
                // The early break in CheckMails relies on each list being ordered by increasing
                // UnlockValue.
                list.SortQ(UnlockSort, true);
            }
        }

        /// <summary>
        /// The sort key is UnlockValue packed into the low bits, starting at bit 0 with width
        /// SortHelper.BIT_FOR_VALUE.
        /// </summary>
        private ulong UnlockSort(MailConfig config)
        {
            ulong sortValue = 0;
            sortValue.SetSortValueBits(0, SortHelper.BIT_FOR_VALUE, config.UnlockValue);
            return sortValue;
        }

        public List<MailConfig> GetUnlockMails(int unlockType)
        {
            // Returns the indexed list itself, so a caller that changes it also changes what
            // CheckMails scans. Unknown types give null.
            if (m_UnlockMails.TryGetValue(unlockType, out var list))
            {
                return list;
            }
            return null;
        }

        public void CheckMails(int unlockType, int unlockValue, string guid)
        {
            if (!m_UnlockMails.TryGetValue(unlockType, out var list))
            {
                return;
            }

            // With values 5, 10, 10, 20 and unlockValue 10, both rows with 10 get a fresh personal
            // mail built from their exported data, and the loop stops at 20.
            for (int i = 0; i < list.Count; ++i)
            {
                MailConfig config = list[i];
                if (config.UnlockValue == unlockValue)
                {
                    MailComponentSystem.Post(Mail.Personal.Import(config.Export()), guid);
                }
                else if (config.UnlockValue > unlockValue)
                {
                    break;
                }
            }
        }

        public override Type ConfigType { get { return typeof(MailConfig); } }

        public override string ConfigFile { get { return "Cluster/Config/MailConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
