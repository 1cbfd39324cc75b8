/*
 * A trial shop node that tracks bought slots as bit flags under "0a". Callers mark a slot with
 * SetShopFlag and query it with CheckShopFlag.
 */
namespace ETModel
{
    /// <summary>
    /// 星界摊位
    /// </summary>
    public class TrialShopNodeEns : TrialNodeEns
    {
        /// <summary>
        /// Built with a second argument of 1, unlike the one-argument BitFlagValue32 fields in
        /// other classes.
        /// </summary>
        private static readonly BitFlagValue32 s_ShopFlag = new BitFlagValue32("0a", 1);

        public static TrialShopNodeEns Create(DContainer container, string index, DData db, bool isDirty) => new TrialShopNodeEns(container, index, db, isDirty);

        public TrialShopNodeEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }

        /// <summary>
        /// isBuy defaults to true; pass false to clear a slot's bought mark.
        /// </summary>
        public void SetShopFlag(int index, bool isBuy = true)
        {
            s_ShopFlag.Set(this, index, isBuy);
        }
        /// <summary>
        /// 检测是否购买了该位置的商品
        /// </summary>
        public bool CheckShopFlag(int index)
        {
            return s_ShopFlag.Check(this, index);
        }
    }
}
