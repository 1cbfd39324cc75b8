/*
 * Decides whether an item class id is enabled for the current server. OnInitialized groups all
 * ItemOpenConfig rows by their Item id. IsEnable then takes the first row whose open time window
 * matches, and rejects the item if that row is disabled or its EnableTime is still ahead of
 * DateMgr.Game.Now. An item with no row is always enabled, and EndInit publishes the category
 * through the static Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(Constant.ConfigRange.Theme | Constant.ConfigRange.ClientCustom)]
    public class ItemOpenConfigCategory : ACategory<ItemOpenConfig>
    {
        public static ItemOpenConfigCategory Instance;

        private Dictionary<int, OneOrManyItem> m_Configs = new Dictionary<int, OneOrManyItem>();

        protected override void OnInitialized()
        {
            base.OnInitialized();
            foreach (var config in Values)
            {
                if (!m_Configs.TryGetValue(config.Item, out var list))
                {
                    list = new OneOrManyItem();
                    m_Configs.Add(config.Item, list);
                }

                list.Add(config);
            }
        }

        public bool IsEnable(int classId)
        {
            // When GameWorld.I is null the open time falls back to -1, which the overload below
            // treats as disabled for any item that has rows.
            return IsEnable(classId, GameWorld.I?.Game.OpenTime ?? -1);
        }

        public bool IsEnable(int classId, long serverOpenTime)
        {
            // An item absent from the table has no restriction, so it is enabled even when the
            // open time is unknown.
            if (!m_Configs.TryGetValue(classId, out var configs)) return true;
            if (serverOpenTime == -1) return false;
            return configs.IsEnable(serverOpenTime);
        }

        /// <summary>
        /// Keeps a lone row in Single until a second row arrives. At that point both rows move into
        /// Array and Single is cleared, so only one of the two fields is set at a time.
        /// OnInitialized calls Add right after creating each holder, so neither field is left
        /// empty.
        /// </summary>
        private class OneOrManyItem
        {
            public ItemOpenConfig Single;
            public List<ItemOpenConfig> Array;

            public void Add(ItemOpenConfig config)
            {
                if (Array != null)
                {
                    Array.Add(config);
                }
                else if (Single != null)
                {
                    Array = new List<ItemOpenConfig>(2) {Single, config};
                    Single = null;
                }
                else
                {
                    Single = config;
                }
            }

            /// <summary>
            /// When no row matches there is no restriction, and the item stays enabled.
            /// </summary>
            public bool IsEnable(long serverOpenTime)
            {
                var item = Get(serverOpenTime);
                if (item != null)
                {
                    if (item.Disable) return false;
                    if (DateMgr.Game.Now < item.EnableTime) return false;
                }

                return true;
            }

            /// <summary>
            /// Returns the first matching row in the order the rows were added, or null when none
            /// matches.
            /// </summary>
            public ItemOpenConfig Get(long serverOpenTime)
            {
                if (Single != null)
                {
                    if (Single.IsMatch(serverOpenTime)) return Single;
                }
                else
                {
                    foreach (var config in Array)
                    {
                        if (config.IsMatch(serverOpenTime)) return config;
                    }
                }

                return null;
            }
        }

        #region OVERRIDE

        public override Type ConfigType => typeof(ItemOpenConfig);

        public override string ConfigFile => "ItemOpenConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

        #endregion
    }
}
