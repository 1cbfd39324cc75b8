/*
 * Holds a legion's bargain state as a single legion object: a gift id, a nested DData of bargain
 * items and a purchase progress marker, stored under p1 to p3. Through ILegionObject, replica
 * copies are read-only.
 */
namespace ETModel
{
    public class LegionBargainInfo : ILegionObject
    {
        public override string DataKey => "bargain";

        public LegionBargainInfo(DDomain domain, DData db) : base(domain, db) { }

        /// <summary>
        /// 刷新的礼包
        /// </summary>
        public int GiftId
        {
            get => GetInt("p1");
            set => SetInt("p1", value);
        }

        /// <summary>
        /// 砍价的物品
        /// </summary>
        public DData BargainData
        {
            get => GetData("p2");
            set => SetData("p2", value);
        }
        /// <summary>
        /// 标记购买进度
        /// </summary>
        public int BuyCost
        {
            get => GetInt("p3");
            set => SetInt("p3", value);
        }
    }
}
