/*
 * Loads the GloryJourney/GloryJourneyMatchConfig table as GloryJourneyMatchConfig rows, each an
 * integer pair Start and End, and exposes the category as the static Instance after EndInit.
 * Either getter calls Initialize first, which reads both columns by name and returns the inherited
 * result.
 */
using Model;
using System;
using ETModel;

namespace ETHotfix
{
    //GloryJourney/GloryJourneyMatchConfig
    [ETModel.Config]
    public class GloryJourneyMatchConfigCategory : ACategory<GloryJourneyMatchConfig>
    {
        public static GloryJourneyMatchConfigCategory Instance;

        public override Type ConfigType
        {
            get { return typeof(GloryJourneyMatchConfig); }
        }

        public override string ConfigFile
        {
            get { return "GloryJourney/GloryJourneyMatchConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;

        }

    }

    /// <summary>
    /// 匹配区间
    ///</summary>
    public class GloryJourneyMatchConfig : IConfig
    {

        //积分段
        protected int m_Start;

        //积分段
        protected int m_End;



        /// <summary>  
        /// 积分段
        /// </summary>  
        public int Start
        {

            get { Initialize(); return m_Start; }
            protected set { m_Start = value; }
        }

        /// <summary>  
        /// 积分段
        /// </summary>  
        public int End
        {

            get { Initialize(); return m_End; }
            protected set { m_End = value; }
        }



        /// <summary>
        /// Rows of this table set m_HasBonus to false.
        /// </summary>
        public GloryJourneyMatchConfig()
        {
            m_HasBonus = false;
        }



        public override bool Initialize()
        {
            // Already-initialized rows return false and keep their loaded Start and End.
            if (m_Initialized) return false;


            // Both bounds come from same-named columns via QueryInt.
            Start = QueryInt("Start");


            End = QueryInt("End");



            return base.Initialize();
        }
    }
}
