/*
 * Holds one row of dice-map event data, read lazily from named columns of the underlying config
 * record. Every public getter first calls Initialize, which copies each column into a protected
 * backing field through the protected setters and then hands off to the base Initialize. Once
 * m_Initialized is set, later calls return early. The setters write the fields directly and never
 * call Initialize, so the loading pass cannot re-enter itself while it fills the row.
 */
using ETModel;

namespace ETHotfix
{
    public class DiceMapEventConfig : IConfig
    {
        protected string m_Name;
        protected string m_Content;
        protected int m_Type;
        protected bool m_IsSub;
        protected bool m_IsObstacle;
        protected bool m_IsNoEnvironment;
        protected bool m_IsStop;
        protected string m_Ground;
        protected string m_Prefab;
        protected int m_Weight;
        /// <summary>
        /// Filled by QueryIntArrayS. The getter hands out this same array, so a caller that writes
        /// into it changes the stored row for every later reader.
        /// </summary>
        protected int[] m_RandomEvent;
        protected int m_Args;
        protected string m_Effect;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        /// <summary>
        /// Each getter runs Initialize before reading, so the first access to any one property
        /// loads the whole row, not just that column.
        /// </summary>
        public string Name { get { Initialize(); return m_Name; } protected set => m_Name = value; }
        public string Content { get { Initialize(); return m_Content; } protected set => m_Content = value; }
        public int Type { get { Initialize(); return m_Type; } protected set => m_Type = value; }
        public bool IsSub { get { Initialize(); return m_IsSub; } protected set => m_IsSub = value; }
        public bool IsObstacle { get { Initialize(); return m_IsObstacle; } protected set => m_IsObstacle = value; }
        public bool IsNoEnvironment { get { Initialize(); return m_IsNoEnvironment; } protected set => m_IsNoEnvironment = value; }
        public bool IsStop { get { Initialize(); return m_IsStop; } protected set => m_IsStop = value; }
        public string Ground { get { Initialize(); return m_Ground; } protected set => m_Ground = value; }
        public string Prefab { get { Initialize(); return m_Prefab; } protected set => m_Prefab = value; }
        public int Weight { get { Initialize(); return m_Weight; } protected set => m_Weight = value; }
        public int[] RandomEvent { get { Initialize(); return m_RandomEvent; } protected set => m_RandomEvent = value; }
        public int Args { get { Initialize(); return m_Args; } protected set => m_Args = value; }
        public string Effect { get { Initialize(); return m_Effect; } protected set => m_Effect = value; }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set => m_BonusId3 = value; }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set => m_BonusNum3 = value; }

        /// <summary>
        /// Marks this row type as carrying bonus columns. It is set in the constructor, so the flag
        /// is already in place before any getter triggers Initialize.
        /// </summary>
        public DiceMapEventConfig() { m_HasBonus = true; }
        public override bool Initialize()
        {
            // Returns false and leaves the fields untouched once the row counts as loaded. This
            // class never sets the flag itself, so the early exit relies on it being set
            // elsewhere.
            if (m_Initialized)
                return false;
            Name = QueryString("Name");
            Content = QueryString("Content");
            Type = QueryInt("Type");
            IsSub = QueryBoolean("IsSub");
            IsObstacle = QueryBoolean("IsObstacle");
            IsNoEnvironment = QueryBoolean("IsNoEnvironment");
            IsStop = QueryBoolean("IsStop");
            Ground = QueryString("Ground");
            Prefab = QueryString("Prefab");
            Weight = QueryInt("Weight");
            RandomEvent = QueryIntArrayS("RandomEvent");
            Args = QueryInt("Args");
            Effect = QueryString("Effect");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            // The base step runs only after all nineteen columns are stored, and its result
            // becomes the return value of this first load.
            return base.Initialize();
        }
    }
}
