/*
 * Legion war team entity indexed by guid, with named keys for name, icon, dist and level and short
 * keys p1 to p8 for the other values. Compare orders teams for the match list.
 */
using System;

namespace ETModel
{
    public class LegionWarTeam : AGameplayEntity
    {
        public string Guid => m_Index;

        public string Name
        {
            get => GetString("name", null);
            set => Set("name", value);
        }
        
        public int Icon
        {
            get => GetInt("icon", 0);
            set => SetInt("icon", value);
        }
        
        public int Dist
        {
            get => GetInt("dist", 0);
            set => SetInt("dist", value);
        }

        public int Level
        {
            // Defaults to 1 when absent, unlike the other numbers.
            get => GetInt("level", 1);
            set => SetInt("level", value);
        }

        public int MemberCount
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        public long Power
        {
            get => GetLong("p2", 0L);
            set => SetLong("p2", value);
        }

        public int Active
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }

        public int ThreeDayActive
        {
            get => GetInt("p4", 0);
            set => SetInt("p4", value);
        }
        
        public long Time
        {
            get => GetLong("p5", 0L);
            set => SetLong("p5", value);
        }
        
        public string Enemy
        {
            get => GetString("p6", null);
            set => Set("p6", value);
        }
        
        public int Score
        {
            get => GetInt("p7", 0);
            set => SetInt("p7", value);
        }
        
        public int MatchScore
        {
            get => GetInt("p8", 0);
            set => SetInt("p8", value);
        }

        public LegionWarTeam(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }

        /// <summary>
        /// Sorts in descending order by MatchScore, then ThreeDayActive, Power, Active and Level,
        /// with the guid as the last tie break; returning -1 puts lhs first. For example,
        /// MatchScore 120 against 100 gives 20 and returns -1, so the higher score goes first.
        /// </summary>
        public static int Compare(LegionWarTeam lhs, LegionWarTeam rhs)
        {
            long compare = lhs.MatchScore - rhs.MatchScore;
            if (compare != 0)
            {
                return compare <= 0 ? 1 : -1;
            }

            compare = lhs.ThreeDayActive - rhs.ThreeDayActive;
            if (compare != 0)
            {
                return compare <= 0 ? 1 : -1;
            }

            compare = lhs.Power - rhs.Power;
            if (compare != 0)
            {
                return compare <= 0 ? 1 : -1;
            }

            compare = lhs.Active - rhs.Active;
            if (compare != 0)
            {
                return compare <= 0 ? 1 : -1;
            }

            compare = lhs.Level - rhs.Level;
            if (compare != 0)
            {
                return compare <= 0 ? 1 : -1;
            }

            // The larger ordinal guid goes first; equal guids return 1, so the method never
            // returns 0.
            compare = string.CompareOrdinal(lhs.Guid, rhs.Guid);
            return compare <= 0 ? 1 : -1;
        }
    }
}
