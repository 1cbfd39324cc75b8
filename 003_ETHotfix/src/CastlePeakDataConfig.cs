/*
 * Loads the per-region CastlePeak settings: whether the region is cross-server, whether it is
 * man-machine, and its player cap. Rows are keyed by region. Rank and score are mirrored around
 * MaxPlayer, so the top score maps to rank 1.
 */
using ETModel;
using System.Runtime.CompilerServices;
using System;

namespace ETHotfix
{
    [Config(PreLoadType.Preload)]
    public class CastlePeakDataConfigCategory : ACategory<CastlePeakDataConfig>
    {
        public static CastlePeakDataConfigCategory Instance;

        // 获取指定赛区的最大玩家数
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetMaxNum(int region)
        {
            // If Get gives back no row for the region, the null-conditional makes the cap 0 rather
            // than throwing.
            var config = Get(region);
            return config?.MaxPlayer ?? 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetScoreByRank(int region, int rank)
        {
            return Get(region).GetRank(rank);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetRankByScore(int region, int score)
        {
            // The region's row converts the score. A score at or near MaxPlayer gives a rank near
            // 1.
            return Get(region).GetRank(score);
        }

        public override Type ConfigType { get { return typeof (CastlePeakDataConfig); } }

        public override string ConfigFile { get { return "CastlePeakDataConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class CastlePeakDataConfig : IConfig
    {
        protected Boolean m_IsCross;

        protected Boolean m_IsManMachine;

        protected Int32 m_MaxPlayer;

        // 根据分数获取排名
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetRank(int score)
        {
            // With a MaxPlayer of 100, a score of 100 gives rank 1 and a score of 1 gives rank
            // 100. A score outside 1..MaxPlayer gives a rank outside that range.
            return MaxPlayer - score + 1;
        }

        // 根据排名获取分数
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetScore(int rank)
        {
            // This uses the same mirror formula as GetRank, so the two are inverses. With a
            // MaxPlayer of 100, rank 1 maps back to score 100.
            return MaxPlayer - rank + 1;
        }

        public Boolean IsCross { get { Initialize(); return m_IsCross; } protected set { m_IsCross = value; } }

        public Boolean IsManMachine { get { Initialize(); return m_IsManMachine; } protected set { m_IsManMachine = value; } }

        public Int32 MaxPlayer { get { Initialize(); return m_MaxPlayer; } protected set { m_MaxPlayer = value; } }

        public CastlePeakDataConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// The two boolean fields are parsed with QueryBoolean and MaxPlayer with QueryInt, and
        /// only on the first call.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

            IsCross = QueryBoolean("IsCross");
            IsManMachine = QueryBoolean("IsManMachine");
            MaxPlayer = QueryInt("MaxPlayer");

            return base.Initialize();
        }
    }
}
