/*
 * Declares the row type for play-mode shop configs and an abstract category over those rows, which
 * derived shop categories extend. The category adds only GetFirst, which looks up the entry stored
 * under key 0.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 玩法商店配置组
    /// </summary>
    public abstract class PlayShopConfigCategory : ACategory<PlayShopConfig>
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        public PlayShopConfig GetFirst()
        {
            // Looks up key 0 specifically, not the first row that was read.
            return dict.GetValue(0);
        }
    }

    public class PlayShopConfig: IConfig
    {
        public virtual int Limit { get; protected set; }

        public virtual int Quality { get; protected set; }

        public virtual int CostItem { get; protected set; }

        public virtual int CostCount { get; protected set; }

        public virtual string Attr { get; protected set; }

        public virtual string AttrPt { get; protected set; }

        public virtual int Sort { get; protected set; }

        public virtual int SaleCount { get; protected set; }

        public virtual string Name { get; protected set; }
    }    
}
