/*
 * Loads the castle skin rows and sorts them into two lookups by slot, Tyre and Deck, each keyed by
 * the row's Type. Every row lazily reads its slot enum, its Type and Step ints, and its Slot and
 * Attach strings. The getters hand the caller the lookups that are stored inside the category.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(PreLoadType.LoadAll)]
    public class CastleSkinConfigCategory : ACategory<CastleSkinConfig>
    {
        private Dictionary<int, List<CastleSkinConfig>> m_Tyres;

        private Dictionary<int, List<CastleSkinConfig>> m_Decks;

        public static CastleSkinConfigCategory Instance;
        /// <summary>
        /// Both dictionaries are created before base.OnInitialized, and the rows are sorted after
        /// it.
        /// </summary>
        protected override void OnInitialized()
        {
            m_Tyres = new Dictionary<int, List<CastleSkinConfig>>();
            m_Decks = new Dictionary<int, List<CastleSkinConfig>>();
            base.OnInitialized();
            // A row goes into m_Tyres or m_Decks by its CastleSlot, and a list is made the first
            // time a Type appears. Rows with any other slot value go into neither dictionary.
            dict.Foreach((key) =>
            {
                var config = dict[key];
                if (config.CastleSlot == CastleSlot.Tyre)
                {
                    if (!m_Tyres.ContainsKey(config.Type))
                    {
                        m_Tyres.Add(config.Type, new List<CastleSkinConfig>());
                    }
                    m_Tyres[config.Type].Add(config);
                }
                else if (config.CastleSlot == CastleSlot.Deck)
                {
                    if (!m_Decks.ContainsKey(config.Type))
                    {
                        m_Decks.Add(config.Type, new List<CastleSkinConfig>());
                    }
                    m_Decks[config.Type].Add(config);
                }
            });
        }

        /// <summary>
        /// This is the stored dictionary itself, so any change a caller makes shows up for every
        /// other caller.
        /// </summary>
        public Dictionary<int, List<CastleSkinConfig>> GetTyres()
        {
            return m_Tyres;
        }

        public Dictionary<int, List<CastleSkinConfig>> GetDecks()
        {
            return m_Decks;
        }

        public override Type ConfigType { get { return typeof (CastleSkinConfig); } }

        public override string ConfigFile { get { return "CastleSkinConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class CastleSkinConfig : IConfig
    {
        protected CastleSlot m_CastleSlot;

        protected Int32 m_Type;

        protected String m_Slot;

        protected String m_Attach;

        protected Int32 m_Step;

        public CastleSlot CastleSlot { get { Initialize(); return m_CastleSlot; } protected set { m_CastleSlot = value; } }

        public Int32 Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }

        public String Slot { get { Initialize(); return m_Slot; } protected set { m_Slot = value; } }

        public String Attach { get { Initialize(); return m_Attach; } protected set { m_Attach = value; } }

        public Int32 Step { get { Initialize(); return m_Step; } protected set { m_Step = value; } }

        public CastleSkinConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// CastleSlot is parsed with QueryEnum, Slot and Attach with QueryString, and Type and Step
        /// with QueryInt, all on the first call.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

            CastleSlot = QueryEnum<CastleSlot>("CastleSlot");
            Type = QueryInt("Type");
            Slot = QueryString("Slot");
            Attach = QueryString("Attach");
            Step = QueryInt("Step");

            return base.Initialize();
        }
    }
}
