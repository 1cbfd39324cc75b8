/*
 * Defines the dice-map level table as two types. A category loads rows from the
 * DiceMap/DiceMapLevelConfig file and publishes itself through a static Instance. It is tied to
 * its row type through ConfigType. Each row fills five int columns, four int-array columns and one
 * flag on first access through the same lazy Initialize pattern, guarded by m_Initialized.
 */
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class DiceMapLevelConfigCategory : ACategory<DiceMapLevelConfig>
    {
        /// <summary>
        /// Stays at its default of null until EndInit has run, and then refers to the category
        /// whose EndInit ran last.
        /// </summary>
        public static DiceMapLevelConfigCategory Instance;
        public override System.Type ConfigType => typeof(DiceMapLevelConfig);
        public override string ConfigFile => "DiceMap/DiceMapLevelConfig";

        public override void EndInit()
        {
            // The base setup finishes before Instance is assigned, so Instance only points at this
            // category after base.EndInit has returned.
            base.EndInit();
            Instance = this;
        }
    }

    public class DiceMapLevelConfig : IConfig
    {
        protected int m_Exp;
        protected int m_Map;
        protected int m_DiceCount;
        protected int m_BuyCount;
        protected int m_MaxCount;
        /// <summary>
        /// Icon, ExtIcon, RandomCount and OtherRandom are all read with QueryIntArrayS, and their
        /// getters return the stored array itself rather than a copy made here.
        /// </summary>
        protected int[] m_Icon;
        protected int[] m_ExtIcon;
        protected bool m_ExtMap;
        protected int[] m_RandomCount;
        protected int[] m_OtherRandom;

        public int Exp { get { Initialize(); return m_Exp; } protected set => m_Exp = value; }
        public int Map { get { Initialize(); return m_Map; } protected set => m_Map = value; }
        public int DiceCount { get { Initialize(); return m_DiceCount; } protected set => m_DiceCount = value; }
        public int BuyCount { get { Initialize(); return m_BuyCount; } protected set => m_BuyCount = value; }
        public int MaxCount { get { Initialize(); return m_MaxCount; } protected set => m_MaxCount = value; }
        public int[] Icon { get { Initialize(); return m_Icon; } protected set => m_Icon = value; }
        public int[] ExtIcon { get { Initialize(); return m_ExtIcon; } protected set => m_ExtIcon = value; }
        public bool ExtMap { get { Initialize(); return m_ExtMap; } protected set => m_ExtMap = value; }
        public int[] RandomCount { get { Initialize(); return m_RandomCount; } protected set => m_RandomCount = value; }
        public int[] OtherRandom { get { Initialize(); return m_OtherRandom; } protected set => m_OtherRandom = value; }

        /// <summary>
        /// This row has no bonus columns, so the bonus flag is cleared.
        /// </summary>
        public DiceMapLevelConfig() { m_HasBonus = false; }
        public override bool Initialize()
        {
            // A repeated call returns false at once and does not re-read any column.
            if (m_Initialized)
                return false;
            Exp = QueryInt("Exp");
            Map = QueryInt("Map");
            DiceCount = QueryInt("DiceCount");
            BuyCount = QueryInt("BuyCount");
            MaxCount = QueryInt("MaxCount");
            Icon = QueryIntArrayS("Icon");
            ExtIcon = QueryIntArrayS("ExtIcon");
            ExtMap = QueryBoolean("ExtMap");
            RandomCount = QueryIntArrayS("RandomCount");
            OtherRandom = QueryIntArrayS("OtherRandom");
            // Reached only on the first effective call, after every level column has been stored.
            return base.Initialize();
        }
    }
}
