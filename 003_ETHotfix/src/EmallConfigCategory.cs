/*
 * Indexes every EmallConfig row by ProductId after the base category loads them, and GetProduct
 * returns the matching row or null.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class EmallConfigCategory : ACategory<EmallConfig>
    {
        protected Dictionary<string, EmallConfig> m_Products;
        protected Dictionary<int, List<EmallConfig>> m_Type2Config;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Products = new Dictionary<string, EmallConfig>();
            m_Type2Config = new Dictionary<int, List<EmallConfig>>();
            foreach (var config in dict.Values)
            {
                // Dictionary.Add throws on a repeated or null ProductId, so each row needs a
                // distinct, non-null id.
                m_Products.Add(config.ProductId, config);
                m_Type2Config.Add(config.Type, config);
            }
        }

        public EmallConfig GetProduct(string productId)
        {
            EmallConfig config;
            if (!m_Products.TryGetValue(productId, out config))
                return null;
            return config;
        }
    }
}
