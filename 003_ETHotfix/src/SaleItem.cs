/*
 * One merged sale period: the widened BeginTime/EndTime range of overlapping configs, together
 * with those configs. GetConfig returns the first config in the list whose own window contains the
 * time, with -1 meaning the current game time.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 超值礼包
    /// </summary>
    public class SaleItem
    {
        /// <summary>
        /// Widened by RefreshSaleItems each time a config with an overlapping window joins the
        /// item.
        /// </summary>
        public int BeginTime;
        public int EndTime;

        public List<ActivityConfig> Datas = new List<ActivityConfig>();

        public ActivityConfig GetConfig(long now = -1)
        {
            if (now == -1)
            {
                now = DateMgr.Game.Now;
            }
            foreach (var config in Datas)
            {
                if (config.IsInSale(now))
                {
                    return config;
                }
            }
            return null;
        }
    }
}
