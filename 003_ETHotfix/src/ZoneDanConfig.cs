/*
 * Defines the rank tier table and its weekly season schedule. On initialization the category lists
 * each tier's StartScore in table order. GetRank maps a score to a tier id through that list,
 * stepping down from special tiers while the given rank number exceeds the tier's Limit. Each tier
 * row reads its fields lazily and exports its checkout rewards when BuildBonus runs. CreateTimer
 * gives a weekly timer with only a Begin and a Finish node.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 段位模式
    /// </summary>
    [ETModel.ConfigAttribute(-1073741056)]
    public class ZoneDanConfigCategory : ACategory<ZoneDanConfig>
    {
        List<int> m_Scores;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Sized to MaxId, in dict.Values order. GetRank treats position + 1 as the tier id, so
            // ids are expected to run 1, 2, 3 in that same order.
            m_Scores = new List<int>(MaxId);
            foreach (var index in dict.Values)
            {
                m_Scores.Add(index.StartScore);
            }
        }

        /// <summary>
        /// Negative scores count as 0, and the id is the position from m_Scores.FloorIndex plus
        /// one. For a special tier, while rank is larger than its Limit the id drops by one,
        /// stopping at the first non-special tier. For example, if id 15 had Limit 10 and id 14 had
        /// Limit 100, rank 50 would end at 14 and rank 5 would stay at 15.
        /// </summary>
        public int GetRank(int score, int rank)
        {
            score = Math.Max(score, 0);
            var index = m_Scores.FloorIndex(score) + 1;
            var cfg = Get(index);
            if (cfg.IsSpecial)
            {
                while (rank > cfg.Limit)
                {
                    --index;
                    cfg = Get(index);
                    if (!cfg.IsSpecial) break;
                }
            }

            return index;
        }

        public ZoneDanConfig GetConfig(int score, int rank)
        {
            return Get(GetRank(score, rank));
        }

        public override Type ConfigType
        {
            get { return typeof(ZoneDanConfig); }
        }

        public override string ConfigFile
        {
            get { return "ZoneDanConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

        public static ZoneDanConfigCategory Instance;
    }
    
    public class ZoneDanConfig : IConfig 
    {
        public const string StartTime = "20240909000000";
        public const int InitialScore = 1000; //初始积分
        public const int MaxMemberCount = 1000; //零点榜结算

        public const int NewPeople1 = 1;            //初出茅庐I
        public const int NewPeople2 = 2;            //初出茅庐II
        public const int NewPeople3 = 3;            //初出茅庐III
        public const int Excellence1 = 4;           //出类拔萃I
        public const int Excellence2 = 5;           //出类拔萃II
        public const int Excellence3 = 6;           //出类拔萃III
        public const int Top1 = 7;                  //中流砥柱I
        public const int Top2 = 8;                  //中流砥柱II
        public const int Top3 = 9;                  //中流砥柱III
        public const int Chief1 = 10;               //幽冥统帅I
        public const int Chief2 = 11;               //幽冥统帅II
        public const int Chief3 = 12;               //幽冥统帅III
        public const int Legend = 13;               //苍穹传说
        public const int Honor = 14;                //巅峰荣耀
        public const int Peak = 15;                 //永恒巅峰

        /// <summary>
        /// Filled by BuildBonus and returned as-is by GetRankBonus; null until BuildBonus has run.
        /// </summary>
        private DData[] m_RankBonusDatas;

        /// <summary>
        /// Runs the base bonus build first, then converts the CheckoutIds and CheckoutNums pairs
        /// into reward data labelled with this type's name.
        /// </summary>
        protected override void BuildBonus()
        {
            base.BuildBonus();

            m_RankBonusDatas = BonusInfo.Export(CheckoutIds, CheckoutNums, GetType().Name);
        }

        protected string m_Icon;
        protected int m_SubRank;
        protected int m_StartScore;
        protected int m_EndScore;
        protected bool m_IsSpecial;
        protected int m_MateId;
        protected int m_Limit;
        protected int m_Reborn;
        protected int m_BaseScore;
        protected int[] m_ReachIds;
        protected int[] m_ReachNums;
        protected int[] m_CheckoutIds;
        protected int[] m_CheckoutNums;

        public string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
        public int SubRank { get { Initialize(); return m_SubRank; } protected set { m_SubRank = value; } }
        public int StartScore { get { Initialize(); return m_StartScore; } protected set { m_StartScore = value; } }
        public int EndScore { get { Initialize(); return m_EndScore; } protected set { m_EndScore = value; } }
        public bool IsSpecial { get { Initialize(); return m_IsSpecial; } protected set { m_IsSpecial = value; } }
        public int MateId { get { Initialize(); return m_MateId; } protected set { m_MateId = value; } }
        public int Limit { get { Initialize(); return m_Limit; } protected set { m_Limit = value; } }
        public int Reborn { get { Initialize(); return m_Reborn; } protected set { m_Reborn = value; } }
        public int BaseScore { get { Initialize(); return m_BaseScore; } protected set { m_BaseScore = value; } }
        public int[] ReachIds { get { Initialize(); return m_ReachIds; } protected set { m_ReachIds = value; } }
        public int[] ReachNums { get { Initialize(); return m_ReachNums; } protected set { m_ReachNums = value; } }
        public int[] CheckoutIds { get { Initialize(); return m_CheckoutIds; } protected set { m_CheckoutIds = value; } }
        public int[] CheckoutNums { get { Initialize(); return m_CheckoutNums; } protected set { m_CheckoutNums = value; } }

        /// <summary>
        /// Clears the m_HasBonus flag inherited from the base config.
        /// </summary>
        public ZoneDanConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns the stored array itself, so a change made by one caller is seen by every other
        /// caller.
        /// </summary>
        public DData[] GetRankBonus()
        {
            return m_RankBonusDatas;
        }

        /// <summary>
        /// Returns false once already initialized; otherwise reads each column through the Query
        /// helpers and ends with the base Initialize. Every property getter calls this first, so
        /// the first read of any property loads them all.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;
            Icon = QueryString("Icon");
            SubRank = QueryInt("SubRank");
            StartScore = QueryInt("StartScore");
            EndScore = QueryInt("EndScore");
            IsSpecial = QueryBoolean("IsSpecial");
            MateId = QueryInt("MateId");
            Limit = QueryInt("Limit");
            Reborn = QueryInt("Reborn");
            BaseScore = QueryInt("BaseScore");
            ReachIds = QueryIntArrayS("ReachIds");
            ReachNums = QueryIntArrayS("ReachNums");
            CheckoutIds = QueryIntArrayS("CheckoutIds");
            CheckoutNums = QueryIntArrayS("CheckoutNums");
            return base.Initialize();
        }

        /// <summary>
        /// 客户端用 
        /// </summary>
        public static ChainTimer StartClient(Action<ChainTimer> handler)
        {
            // Builds the schedule through CreateTimer, attaches the handler, applies the 90 offset
            // and the debug and skip options, then starts it.
            var timer = CreateTimer();
            timer.SetHandler(handler)
                .SetOffset(90)
                .ConfigDebug(true)
                .ConfigSkipLoop(true)
                .ConfigSkipNode(true)
                .Start();
            return timer;
        }

        /// <summary>
        /// The season repeats weekly from StartTime. Finish comes 5 days, 23 hours and 50 minutes
        /// after Begin: 432000 + 82800 + 3000 = 517800 seconds.
        /// </summary>
        public static ChainTimer CreateTimer()
        {
            var timer = ChainTimer.Create(nameof(ZoneDan));
            timer.SetTime(StartTime).SetInterval(1, TimeUnitType.Weekly);

            timer.AddNode(0, ZoneDanState.Begin);
            timer.AddNode(5 * 86400 + 23 * 3600 + 50 * 60, ZoneDanState.Finish);

            return timer;
        }

        /// <summary>
        /// Returns DateMgr.Game's week start time as the version value.
        /// </summary>
        public static long GetTimeVersion()
        {
            return DateMgr.Game.GetWeekStartTime();
        }
    }
}
