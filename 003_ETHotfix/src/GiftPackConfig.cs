/*
 * Describes a gift pack row, keyed by stage and rank, and the GiftPackGroup that collects the rows
 * sharing a stage. Product, price, worth and bonus lists are resolved through the row's bonus
 * config in GiftPacksBonusConfigCategory. GiftPackGroup encodes and decodes the stage and rank
 * pair into one id. It also clamps rank lookups to the ranks the group actually holds.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The properties are set by derived types or loaders. This class only reads them and derives
    /// values from them.
    /// </summary>
    public class GiftPackConfig : IConfig
    {
        /// <summary>
        /// 礼包Id，相当于服务器的GiftType
        /// </summary>
        public int GiftId
        {
            get
            {
                // For example, stage 12 and rank 3 give GiftId 1203.
                return GiftPackGroup.Build(Stage, Rank);
            }
        }

        /// <summary>
        /// 礼包id
        /// </summary>
        public virtual int Stage { get; protected set; }

        /// <summary>
        /// 条件id
        /// </summary>
        public virtual int Cond { get; protected set; }

        /// <summary>
        /// 条件参数，当参数为空的时候表示condId之间没有组关系，当参数不为空的时候，需要配置arg1和arg2，表示通过阶段的条件范围
        /// </summary>
        public virtual int[] CondArgs { get; protected set; }

        /// <summary>
        /// 组序号
        /// </summary>
        public virtual int Rank { get; protected set; }

        /// <summary>
        /// 奖励ID
        /// </summary>
        public virtual int Bonus { get; protected set; }

        /// <summary>
        /// 自选道具，可以调整配置条目
        /// </summary>
        public virtual int[] Custom { get; protected set; }

        /// <summary>
        /// 弹窗等级，0不可手动，大于0可弹窗，数值越大优先级越高
        /// </summary>
        public virtual int PopupLevel { get; protected set; }

        /// <summary>
        /// 名称
        /// </summary>
        public virtual string Name { get; protected set; }

        public int CustomNum => Custom.Length;
        
        public bool HasCustom => Custom.Length > 0;
        
        /// <summary>
        /// 商品标识
        /// </summary>
        public string Product => BonusConfig?.Product;
        
        /// <summary>
        /// This returns null when there is no bonus config, no product, or no matching charge
        /// entry.
        /// </summary>
        public string LocalShowPrice => ChargeConfigCategory.Instance.GetProduct(Product)?.LocalShowPrice;

        /// <summary>
        /// 奖励配置
        /// </summary>
        public GiftPacksBonusConfig BonusConfig => GiftPacksBonusConfigCategory.Instance.Get(Bonus);

        /// <summary>
        /// 价值
        /// </summary>
        public string Worth => BonusConfig?.Worth;

        public bool IsCustom(int pos)
        {
            // Returns true when Custom is not empty and pos is below its length.
            return Custom.Length > 0 && (pos < Custom.Length);
        }

        public override List<BonusInfo> GetBonusInfos()
        {
            // This returns null when Bonus does not resolve to a bonus config.
            return BonusConfig?.GetBonusInfos();
        }
    }

    /// <summary>
    /// Holds all rows of one stage, keyed by rank, and tracks the lowest and highest rank added.
    /// </summary>
    public class GiftPackGroup
    {
        private Dictionary<int, GiftPackConfig> m_Datas = new Dictionary<int, GiftPackConfig>();
        private int m_Min;
        private int m_Max;
        public int Id { get; protected set; }
        public int Cond { get; protected set; }
        public int[] CondArgs { get; protected set; }

        public static GiftPackGroup Create(GiftPackConfig config)
        {
            // The first row of a stage sets the group's Cond and CondArgs. Later rows added to the
            // group do not change them.
            return new GiftPackGroup
            {
                Id = config.Stage,
                Cond = config.Cond,
                m_Min = config.Rank,
                m_Max = config.Rank,
                CondArgs = config.CondArgs,
            };
        }

        public void Add(GiftPackConfig config)
        {
            // Dictionary.Add throws if two rows of a stage share a rank.
            m_Datas.Add(config.Rank, config);
            if (config.Rank < m_Min)
            {
                m_Min = config.Rank;
            }

            if (config.Rank > m_Max)
            {
                m_Max = config.Rank;
            }
        }

        /// <summary>
        /// Out-of-range ranks are clamped to the nearest end. With ranks 1 to 5, rank 9 reads rank
        /// 5 and rank 0 reads rank 1.
        /// </summary>
        public GiftPackConfig GetConfig(int rank)
        {
            if (rank < m_Min)
            {
                rank = m_Min;
            }

            if (rank > m_Max)
            {
                rank = m_Max;
            }

            return CollectionHelper.GetValue(m_Datas, rank);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Build(int stage, int rank)
        {
            // The encoding only round-trips for ranks from 0 to 99, because a larger rank spills
            // into the stage digits.
            return stage * 100 + rank;
        }

        public static (int, int) Parse(int id)
        {
            var stage = id / 100;
            // This is the inverse of Build: 1203 gives (12, 3).
            var rank = id % 100;

            return (stage, rank);
        }
    }
}
