/*
 * Ranking handlers for training boards. AreaRankingTrain is type 2001 on service 0, and ten child
 * classes share one base that sets period 1, child-specific mail texts and a sub-type prefixed by
 * the handler number. Child1 through Child10 take types 2002 to 2011 and services 11 to 20.
 */
using ETModel;

namespace ETHotfix
{
    public class AreaRankingTrain : AAreaRankHandler
    {
        public override int Type => 2001;

        protected override int Service => 0;
        protected override int Period => 1;

        /// <summary>
        /// Localized once per handler instance and used as the title of every reward mail.
        /// </summary>
        protected string m_RankTitle = App.ToLocalize("Mail_AreaTrainRankTitle");

        protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
        {
            return m_RankTitle;
        }

        /// <summary>
        /// The content carries the record's rank, so each mail names the placing reached.
        /// </summary>
        protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
        {
            return App.ToLocalize("Mail_AreaTrainRankContent", record.Rank);
        }
    }

    /// <summary>
    /// Base for the child boards; subclasses set only Type and Service.
    /// </summary>
    public abstract class AreaRankingTrainChild : AAreaRankHandler
    {
        /// <summary>
        /// Same period 1 as AreaRankingTrain; the children differ from it in mail texts and
        /// sub-type.
        /// </summary>
        protected override int Period => 1;
        protected string m_RankTitle = App.ToLocalize("Mail_AreaTrainRankChildTitle");

        protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
        {
            return m_RankTitle;
        }

        protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
        {
            return App.ToLocalize("Mail_AreaTrainRankChildContent", record.Rank);
        }

        public override int BuildSubType(IPlayServiceProxy handler, int subType)
        {
            // Prefixes the sub-type with the handler number: No 3 with sub-type 12 gives 30012, so
            // boards of different handlers stay apart while the sub-type is below 10000.
            return handler.No * 10000 + subType;
        }
    }

    public class AreaRankingTrainChild1 : AreaRankingTrainChild
    {
        public override int Type => 2002;
        protected override int Service => 11;
    }

    public class AreaRankingTrainChild2 : AreaRankingTrainChild
    {
        public override int Type => 2003;
        protected override int Service => 12;
    }

    public class AreaRankingTrainChild3 : AreaRankingTrainChild
    {
        public override int Type => 2004;
        protected override int Service => 13;
    }

    public class AreaRankingTrainChild4 : AreaRankingTrainChild
    {
        public override int Type => 2005;
        protected override int Service => 14;
    }

    public class AreaRankingTrainChild5 : AreaRankingTrainChild
    {
        public override int Type => 2006;
        protected override int Service => 15;
    }

    public class AreaRankingTrainChild6 : AreaRankingTrainChild
    {
        public override int Type => 2007;
        protected override int Service => 16;
    }

    public class AreaRankingTrainChild7 : AreaRankingTrainChild
    {
        public override int Type => 2008;
        protected override int Service => 17;
    }

    public class AreaRankingTrainChild8 : AreaRankingTrainChild
    {
        public override int Type => 2009;
        protected override int Service => 18;
    }

    public class AreaRankingTrainChild9 : AreaRankingTrainChild
    {
        public override int Type => 2010;
        protected override int Service => 19;
    }

    public class AreaRankingTrainChild10 : AreaRankingTrainChild
    {
        public override int Type => 2011;
        protected override int Service => 20;
    }
}
