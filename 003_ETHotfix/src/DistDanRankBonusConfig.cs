/*
 * Describes a ranked bonus table keyed by Max and Min bounds. The category extends
 * RankBonusConfigCategory, loads DistDanRankBonusConfig and exposes itself through Instance after
 * base.EndInit. Each row overrides Max and Min from RankBonusConfig and adds two bonus id and
 * count pairs. All six columns are loaded together the first time any getter runs.
 */
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class DistDanRankBonusConfigCategory : RankBonusConfigCategory
    {
        /// <summary>
        /// Null until EndInit runs. It then holds the category whose EndInit ran last.
        /// </summary>
        public static DistDanRankBonusConfigCategory Instance;
        public override System.Type ConfigType => typeof(DistDanRankBonusConfig);
        public override string ConfigFile => "DistDanRankBonusConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class DistDanRankBonusConfig : RankBonusConfig
    {
        protected int m_Max;
        protected int m_Min;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;

        /// <summary>
        /// Overrides the base bound, so code that goes through RankBonusConfig gets the lazily
        /// loaded value for this table.
        /// </summary>
        public override int Max { get { Initialize(); return m_Max; } protected set => m_Max = value; }
        public override int Min { get { Initialize(); return m_Min; } protected set => m_Min = value; }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }

        /// <summary>
        /// Flags the row as carrying bonus data.
        /// </summary>
        public DistDanRankBonusConfig() { m_HasBonus = true; }
        public override bool Initialize()
        {
            // A repeated call returns false and keeps the stored values.
            if (m_Initialized)
                return false;
            Max = QueryInt("Max");
            Min = QueryInt("Min");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            return base.Initialize();
        }
    }
}
