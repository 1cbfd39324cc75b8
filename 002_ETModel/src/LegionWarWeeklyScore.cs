/*
 * Weekly score object stored under data key Scores, holding one integer per legion keyed by the
 * legion id itself.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class LegionWarWeeklyScore : AGameplayObject
    {
        public override string DataKey => LegionWar.SaveKey.Scores;

        public bool IsEmpty => Count == 0;

        public LegionWarWeeklyScore(DDomain domain, DData db = null) : base(domain, db)
        {
        }
        
        /// <summary>
        /// Reads the stored score, adds value and writes back the sum; for example, 30 stored plus
        /// 5 writes and returns 35. A missing legion starts from 0.
        /// </summary>
        public int AddScore(string legion, int value)
        {
            value += GetInt(legion, 0);
            SetInt(legion, value);
            return value;
        }

        public void SetScore(string legion, int value)
        {
            SetInt(legion, value);
        }

        public int GetScore(string legion)
        {
            return GetInt(legion, 0);
        }

        public (int max, int min) GetMaxMinScore(ICollection<string> legions)
        {
            // max starts at 0, so it stays 0 when every score is negative; min uses -1 as unset
            // and takes the first score. For example, scores 10, 4 and 7 give (10, 4), and an
            // empty collection gives (0, -1).
            int max = 0;
            int min = -1;
            foreach (var legion in legions)
            {
                int score = GetScore(legion);
                if (score > max)
                {
                    max = score;
                }

                if (score < min || min == -1)
                {
                    min = score;
                }
            }

            return (max, min);
        }
    }
}
