/*
 * Loads the legion-war balance box table and groups its rows by Type into weighted pools. After
 * the base category loads the rows, OnInitialized files each row into the pool for its Type,
 * creating pools as new types appear. Each pool then precomputes a weight array and total so
 * Select can draw one row with a RandomX. Other lookups read a pool's rows directly, such as the
 * Amount for a ClassId. The static Instance is assigned only in EndInit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    [Config]
    public class LegionWarBalanceBoxConfigCategory : ACategory<LegionWarBalanceBoxConfig>
    {
        public static LegionWarBalanceBoxConfigCategory Instance;
        private readonly Dictionary<int, LegionWarBalanceBoxGroupConfig> m_Groups = new Dictionary<int, LegionWarBalanceBoxGroupConfig>();

        /// <summary>
        /// Runs after base.OnInitialized has filled dict. All rows are added in a first pass and
        /// weights are built in a second, because BuildWeights captures m_Datas as it is at that
        /// moment; a row added later would have no entry in m_Weights.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            foreach (var config in dict.Values)
            {
                if (!m_Groups.TryGetValue(config.Type, out LegionWarBalanceBoxGroupConfig group))
                {
                    // Create only sets the pool's Id from the row's Type. The row itself is added
                    // on the following line, the same as every other row.
                    group = LegionWarBalanceBoxGroupConfig.Create(config);
                    m_Groups.Add(config.Type, group);
                }

                group.Add(config);
            }

            foreach (var kv in m_Groups)
            {
                kv.Value.BuildWeights();
            }
        }

        public LegionWarBalanceBoxGroupConfig GetConfig(int type)
        {
            return m_Groups.GetValue(type);
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made by a caller show up in
        /// every later lookup.
        /// </summary>
        public Dictionary<int, LegionWarBalanceBoxGroupConfig> GetConfigs()
        {
            return m_Groups;
        }

        public bool Exists(int type)
        {
            return m_Groups.ContainsKey(type);
        }

        /// <summary>
        /// Returns null, not an empty list, when no pool exists for the type; otherwise it returns
        /// the pool's own list.
        /// </summary>
        public List<LegionWarBalanceBoxConfig> GetBoxBonus(int type)
        {
            if (m_Groups.TryGetValue(type, out var group))
            {
                return group.GetItems();
            }

            return null;
        }

        /// <summary>
        /// Takes the first row in the pool whose ClassId matches and returns its Amount. Example:
        /// pool Type 1 holds (ClassId 7, Amount 50) and (ClassId 9, Amount 20); GetBoxBonuNum(1, 9)
        /// gives 20, while GetBoxBonuNum(1, 8) or an unknown type gives 0.
        /// </summary>
        public int GetBoxBonuNum(int type, int classId)
        {
            List<LegionWarBalanceBoxConfig> boxBonus = GetBoxBonus(type);
            if (boxBonus != null)
            {
                LegionWarBalanceBoxConfig config = boxBonus.Find(a => a.ClassId == classId);
                if (config != null)
                    return config.Amount;
            }

            return 0;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(LegionWarBalanceBoxConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Legion/LegionWarBalanceBoxConfig";
            }
        }

        /// <summary>
        /// Instance is set after base.EndInit returns, so it is null until the category finishes
        /// loading.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// One pool of balance box rows that share a Type; Id holds that Type.
    /// </summary>
    public class LegionWarBalanceBoxGroupConfig
    {
        public int Id { get; private set; }
        private readonly List<LegionWarBalanceBoxConfig> m_Datas = new List<LegionWarBalanceBoxConfig>();
        private int m_TotalWeight;
        private int[] m_Weights;

        public static LegionWarBalanceBoxGroupConfig Create(LegionWarBalanceBoxConfig config)
        {
            return new LegionWarBalanceBoxGroupConfig
            {
                Id = config.Type
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<LegionWarBalanceBoxConfig> GetItems()
        {
            return m_Datas;
        }

        public void Add(LegionWarBalanceBoxConfig config)
        {
            m_Datas.Add(config);
        }

        /// <summary>
        /// Copies each row's Weight into m_Weights by position and sums the values, so m_Weights[i]
        /// pairs with m_Datas[i]. Example: weights 10, 30 and 60 give m_TotalWeight 100. Each call
        /// rebuilds the array from scratch.
        /// </summary>
        public void BuildWeights()
        {
            m_TotalWeight = 0;
            m_Weights = new int[m_Datas.Count];
            for (int i = 0; i < m_Weights.Length; ++i)
            {
                m_Weights[i] = m_Datas[i].Weight;
                m_TotalWeight += m_Weights[i];
            }
        }

        /// <summary>
        /// Passes the precomputed weights and total to RandomX.Select and uses the returned
        /// position to index m_Datas. BuildWeights must have run first, otherwise m_Weights is
        /// still null.
        /// </summary>
        public LegionWarBalanceBoxConfig Select(RandomX random)
        {
            int index = random.Select(m_Weights, m_TotalWeight);
            return m_Datas[index];
        }
    }

    public class LegionWarBalanceBoxConfig : IConfig
    {
        public const int Win = 1;
        public const int Lose = 2;

        protected int m_Type;
        protected int m_ClassId;
        protected int m_Amount;
        protected int m_Weight;

        public int Type
        {
            get
            {
                Initialize();
                return this.m_Type;
            }
            protected set
            {
                this.m_Type = value;
            }
        }
        public int ClassId
        {
            get
            {
                Initialize();
                return this.m_ClassId;
            }
            protected set
            {
                this.m_ClassId = value;
            }
        }
        public int Amount
        {
            get
            {
                Initialize();
                return this.m_Amount;
            }
            protected set
            {
                this.m_Amount = value;
            }
        }
        public int Weight
        {
            get
            {
                Initialize();
                return this.m_Weight;
            }
            protected set
            {
                this.m_Weight = value;
            }
        }

        public LegionWarBalanceBoxConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Reads Type, ClassId, Amount and Weight on the first call. Later calls return false at
        /// the guard.
        /// </summary>
        public override bool Initialize()
        {
            if (this.m_Initialized)
                return false;

            this.Type = QueryInt("Type");
            this.ClassId = QueryInt("ClassId");
            this.Amount = QueryInt("Amount");
            this.Weight = QueryInt("Weight");
            return base.Initialize();
        }
    }
}
