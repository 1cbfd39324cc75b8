using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 魔渊鏖战: the lists a void clash fight's end writes (Ranklist), by score under the theme and
    /// by level, each for the stage that its rank date starts. A role enters by the base rule (a
    /// positive score and unlock 11), as on the other boards.
    /// </summary>
    public abstract class ARankingVoidClash : ARankHandler
    {
        protected override int Period => 98;

        protected override long GetLimitedStartTime(int subType, long time)
        {
            return time;
        }
    }

    public class RankingVoidClashL15 : ARankingVoidClash
    {
        public override int Type => Ranklist.VOID_CLASH_L15;
    }

    public class RankingVoidClashL15Level : ARankingVoidClash
    {
        public override int Type => Ranklist.VOID_CLASH_L15_LVL;
    }

    public class RankingVoidClashL30 : ARankingVoidClash
    {
        public override int Type => Ranklist.VOID_CLASH_L30;
    }

    public class RankingVoidClashL30Level : ARankingVoidClash
    {
        public override int Type => Ranklist.VOID_CLASH_L30_LVL;
    }
}
