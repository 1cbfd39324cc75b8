/*
 * Defines a legion help request entity and the container that holds such requests. Each request
 * stores its fields under short keys in its own data, and its index serves as its Guid. Because
 * ReplicaWritable is not overridden, replica copies of these requests reject field writes.
 */
namespace ETModel
{
    public class LegionAid : ILegionEntity
    {
        public LegionAid(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }

        /// <summary>
        /// This is the same string the container files the entity under.
        /// </summary>
        public string Guid => m_Index;

        /// <summary>
        /// 求助的商品id
        /// </summary>
        public int AidID
        {
            get => GetInt("p1");
            set => SetInt("p1", value);
        }

        /// <summary>
        /// 求助类型{0--标准包，1--月长期卡...}
        /// </summary>
        public int AidType
        {
            get => GetInt("p2");
            set => SetInt("p2", value);
        }

        public string PlayerGuid
        {
            get => GetString("p3");
            set => SetString("p3", value);
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public long CreateTime
        {
            get => GetLong("ct");
            set => SetLong("ct", value);
        }

        /// <summary>
        /// 求助进度 {标准礼包类型为总累计天数，月长期卡类型为总天数，时间商店类型为总累计档位}
        /// </summary>
        public int AidProgress
        {
            get => GetInt("p4");
            set => SetInt("p4", value);
        }

        /// <summary>
        /// 帮助他人领取的进度
        /// 比如每日赠送活动中，对方求助总档位是7天，我的领取就是，第一次1-4天，第二次，进度是5-6天，第三次，进度是7天，
        /// 代表这个礼包对方领取完毕了
        /// </summary>
        public int RewardProgress
        {
            get => GetInt("p5");
            set => SetInt("p5", value);
        }

        /// <summary>
        /// 求助今日进度 {标准礼包类型为累计天数，月长期卡类型为今日是否有领取，时间商店类型为今日累计档位}
        /// </summary>
        public int TodayProgress
        {
            get => GetInt("p6");
            set => SetInt("p6", value);
        }
        /// <summary>
        /// 用于返回请求者
        /// </summary>
        public string Name
        {
            get => GetString("n");
            set => SetString("n", value);
        }
    }

    public class LegionAids : ILegionContainer
    {
        public override string DataKey => "aid";

        public LegionAids(DDomain domain, DData db, bool isDirty = true, bool fromDomain = true) : base(domain, db, isDirty, fromDomain)
        {

        }

        /// <summary>
        /// Called for each child index; it wraps that child's DData in a LegionAid owned by this
        /// container.
        /// </summary>
        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new LegionAid(this, index, entityDB, true);
        }
    }
}
