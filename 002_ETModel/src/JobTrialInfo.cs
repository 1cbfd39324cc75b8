/*
 * Keeps job trial state: a battle count, a refresh time, four job level and box pairs on
 * consecutive keys, and two reissue values. Every property is a plain int read with GetInt,
 * passing 0 as the fallback argument, and written with SetInt. No logic sits between the stored
 * values.
 */
namespace ETModel
{
    public class JobTrialInfo : IRoleObject
    {
        public override string DataKey => "jobtrial";

        public int BattleCount
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        public int RefreshTime
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        public int JobLevel1
        {
            // Pairs follow a fixed key pattern: pair n uses p(2n+1) for the level and p(2n+2) for
            // the box. Pair 1 sits on "p3" and "p4", and pair 4 on "p9" and "p10". A fifth pair
            // would have to move the reissue keys.
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }

        public int Box1
        {
            get => GetInt("p4", 0);
            set => SetInt("p4", value);
        }

        public int JobLevel2
        {
            get => GetInt("p5", 0);
            set => SetInt("p5", value);
        }

        public int Box2
        {
            get => GetInt("p6", 0);
            set => SetInt("p6", value);
        }

        public int JobLevel3
        {
            get => GetInt("p7", 0);
            set => SetInt("p7", value);
        }

        public int Box3
        {
            get => GetInt("p8", 0);
            set => SetInt("p8", value);
        }

        public int JobLevel4
        {
            get => GetInt("p9", 0);
            set => SetInt("p9", value);
        }

        public int Box4
        {
            get => GetInt("p10", 0);
            set => SetInt("p10", value);
        }

        public int Reissue
        {
            get => GetInt("p11", 0);
            set => SetInt("p11", value);
        }

        public int ReissueNum
        {
            get => GetInt("p12", 0);
            set => SetInt("p12", value);
        }


        public JobTrialInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }
    }
}
