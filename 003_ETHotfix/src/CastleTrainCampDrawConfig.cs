/*
 * Loads the training-camp draw rows and splits them by IsLow into a low pool and a high pool. Each
 * pool keeps a list of rows, a matching list of weights and a running total weight. All of these
 * are filled during OnInitialized, and the category is published through Instance in EndInit.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(PreLoadType.Preload)]
    public class CastleTrainCampDrawConfigCategory : ACategory<CastleTrainCampDrawConfig>
    {
        /// <summary>
        /// Maps each IsLow value to its rows in load order. A key exists only if at least one row
        /// has that value.
        /// </summary>
        private Dictionary<Boolean, List<CastleTrainCampDrawConfig>> m_Dictionary;

        /// <summary>
        /// Each entry is the weight of the row at the same index in the low pool's row list.
        /// </summary>
        private List<int> m_LowWight;

        private List<int> m_HightWight;

        /// <summary>
        /// Holds the sum of every low-pool weight, filled while the rows are loaded.
        /// </summary>
        public int LowTotalWight = 0;

        public int HightTotalWight = 0;

        public static CastleTrainCampDrawConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Dictionary = new Dictionary<bool, List<CastleTrainCampDrawConfig>>();
            m_LowWight = new List<int>();
            m_HightWight = new List<int>();
            // Each row is appended to its pool's list and to the matching weight list in the same
            // step, which keeps the two lists index-aligned. For example, low rows with weights 10
            // and 30 give m_LowWight as [10, 30] and LowTotalWight as 40, with m_Dictionary[true]
            // holding those two rows in the same order.
            dict.Foreach((key, value) =>
            {
                if (!m_Dictionary.ContainsKey(value.IsLow))
                {
                    m_Dictionary.Add(value.IsLow, new List<CastleTrainCampDrawConfig>());
                }
                m_Dictionary[value.IsLow].Add(value);

                if (value.IsLow)
                {
                    m_LowWight.Add(value.Weight);
                    LowTotalWight += value.Weight;
                }
                else
                {
                    m_HightWight.Add(value.Weight);
                    HightTotalWight += value.Weight;
                }
            });
        }

        /// <summary>
        /// Returns null when no row of that kind exists, so callers must check before using the
        /// list.
        /// </summary>
        public List<CastleTrainCampDrawConfig> GetConfig(bool isLow)
        {
            if (m_Dictionary.ContainsKey(isLow))
            {
                return m_Dictionary[isLow];
            }
            return null;
        }
        
        /// <summary>
        /// Passing false returns the high-pool list. After initialization both lists exist, but
        /// either one can be empty.
        /// </summary>
        public List<int> GetWeight(bool isLow)
        {
            if (isLow)
            {
                return m_LowWight;
            }
            
            return m_HightWight;
        }

        public override Type ConfigType { get { return typeof (CastleTrainCampDrawConfig); } }

        public override string ConfigFile { get { return "CastleTrainCampDrawConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class CastleTrainCampDrawConfig : IConfig
    {
        protected Boolean m_IsLow;

        protected Boolean m_IsBroadcast;

        protected Boolean m_IsGrandPrize;

        protected Boolean m_IsRed;

        protected Boolean m_IsYellow;

        protected Int32 m_BonusId1;

        protected Int32 m_BonusNum1;

        protected Int32 m_Weight;

        protected String m_Tip;

        public Boolean IsLow { get { Initialize(); return m_IsLow; } protected set { m_IsLow = value; } }

        public Boolean IsBroadcast { get { Initialize(); return m_IsBroadcast; } protected set { m_IsBroadcast = value; } }

        public Boolean IsGrandPrize { get { Initialize(); return m_IsGrandPrize; } protected set { m_IsGrandPrize = value; } }

        public Boolean IsRed { get { Initialize(); return m_IsRed; } protected set { m_IsRed = value; } }

        public Boolean IsYellow { get { Initialize(); return m_IsYellow; } protected set { m_IsYellow = value; } }

        public Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public Int32 Weight { get { Initialize(); return m_Weight; } protected set { m_Weight = value; } }

        public String Tip { get { Initialize(); return m_Tip; } protected set { m_Tip = value; } }


        /// <summary>
        /// Setting m_HasBonus to true turns on the base bonus handling for these rows.
        /// </summary>
        public CastleTrainCampDrawConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Reads the five flags, the bonus pair, Weight and Tip once. Weight has to be loaded
        /// before OnInitialized adds it to the totals.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

            IsLow = QueryBoolean("IsLow");
            IsBroadcast = QueryBoolean("IsBroadcast");
            IsGrandPrize = QueryBoolean("IsGrandPrize");
            IsRed = QueryBoolean("IsRed");
            IsYellow = QueryBoolean("IsYellow");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            Weight = QueryInt("Weight");
            Tip = QueryString("Tip");

            return base.Initialize();
        }
    }
}
