/*
 * Indexes shops by their Unlock value. When an unlock is reached, TryUnlock asks the ShopComponent
 * singleton to refresh each shop tied to it for the given role.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config]
    public class ShopsConfigCategory: ACategory< ShopsConfig >
    {
        /// <summary>
        /// Every shop is listed under its Unlock value, including disabled shops, and all shops
        /// with the same value share one list.
        /// </summary>
        private Dictionary<int, List<int>> m_Unlocks;
        public static ShopsConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Unlocks = new Dictionary<int, List<int>>();
            foreach (var config in Values)
            {
                if (!m_Unlocks.ContainsKey(config.Unlock))
                {
                    m_Unlocks.Add(config.Unlock, new List<int>());
                }
                m_Unlocks[config.Unlock].Add(config.Id);
            }
        }

        /// <summary>
        /// An unknown unlock value does nothing. Otherwise SHOP_REFRESH is called once for each
        /// shop ID in the list, passing DData("id", id) and true.
        /// </summary>
        public void TryUnlock(Role role, int unlock)
        {
            if (m_Unlocks.TryGetValue(unlock, out var ids))
            {
                if (ids != null)
                {
                    foreach (var id in ids)
                    {
                        ShopComponentSystem.SHOP_REFRESH(SingleComponent<ShopComponent>.Instance, role, new DData("id", id), true);
                    }
                }
            }
        }

        public override Type ConfigType => typeof(ShopsConfig);

        public override string ConfigFile => "Shop/ShopsConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
