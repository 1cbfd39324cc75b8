/*
 * Holds one unit row for drawing, with five int columns read together the first time any getter
 * calls Initialize.
 */
using ETModel;

namespace ETHotfix
{
    public class DrawUnitPropConfig : IConfig
    {
        protected int m_UnitId;
        protected int m_MaxDraw;
        protected int m_Prop;
        protected int m_RaceProp;
        protected int m_ScoreProp;

        /// <summary>
        /// Reading any one of these properties loads all five columns, because each getter runs
        /// Initialize before it returns its field.
        /// </summary>
        public int UnitId { get { Initialize(); return m_UnitId; } protected set => m_UnitId = value; }
        public int MaxDraw { get { Initialize(); return m_MaxDraw; } protected set => m_MaxDraw = value; }
        public int Prop { get { Initialize(); return m_Prop; } protected set => m_Prop = value; }
        public int RaceProp { get { Initialize(); return m_RaceProp; } protected set => m_RaceProp = value; }
        public int ScoreProp { get { Initialize(); return m_ScoreProp; } protected set => m_ScoreProp = value; }

        /// <summary>
        /// This row has no bonus columns, so the bonus flag stays false.
        /// </summary>
        public DrawUnitPropConfig() { m_HasBonus = false; }
        public override bool Initialize()
        {
            // Returns false on repeat calls and keeps the stored values.
            if (m_Initialized)
                return false;
            UnitId = QueryInt("UnitId");
            MaxDraw = QueryInt("MaxDraw");
            Prop = QueryInt("Prop");
            RaceProp = QueryInt("RaceProp");
            ScoreProp = QueryInt("ScoreProp");
            return base.Initialize();
        }
    }
}
