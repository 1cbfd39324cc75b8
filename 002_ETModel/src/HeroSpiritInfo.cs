/*
 * Stores hero spirit values for a role: a best achievement, a reset time, a plan number with its
 * DData, and one reset time per chapter under keys built at run time.
 */
namespace ETModel
{
    public class HeroSpiritInfo : IRoleObject
    {
        public override string DataKey => "herospiritinfo";


        public HeroSpiritInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        public int MaxAchieve
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        public int ResetTime
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        public int Plan
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }

        public DData PlanData
        {
            get => GetData("p4");
            set => SetData("p4", value);
        }

        public int GetChapterResetTime(int chapter)
        {
            // Builds the key by appending the chapter number to "p5". Chapter 3 gives "p53" and
            // chapter 12 gives "p512", so these keys never match "p1" to "p4".
            return GetInt("p5" + chapter, 0);
        }

        public void SetChapterResetTime(int chapter, int value)
        {
            SetInt("p5" + chapter, value);
        }

        protected override void OnCreated()
        {
        }
    }
}
