/*
 * Defines a client-side audio table. AudioConfigCategory derives directly from
 * ETModel.ACategory<AudioConfig> and is tagged only for ClientH, so GameServer and Robot are not
 * among its app types. Each AudioConfig row holds a name, an AudioType, main and sub ids, a
 * language list and several playback flags and volume factors, all read on first getter access.
 * Named integer constants on the row class give callers fixed ids.
 */
using System;

namespace ETHotfix
{
    [ETModel.Config(ETModel.AppType.ClientH)]
    public class AudioConfigCategory : ETModel.ACategory<AudioConfig>
    {
        public static AudioConfigCategory Instance;

        public override Type ConfigType => typeof(AudioConfig);
        public override string ConfigFile => "AudioConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// ETModel.IConfig acts as a base class here: Initialize overrides it, and m_HasBonus and the
    /// Query helpers come from it.
    /// </summary>
    public class AudioConfig : ETModel.IConfig
    {
        /// <summary>
        /// Two blocks of named ids, 101 to 123 and 2106 to 2114; values inside those ranges without
        /// a constant, such as 112 and 113, have no name here.
        /// </summary>
        public const int Adventure = 101;
        public const int Home = 102;
        public const int Wild = 103;
        public const int Battle = 104;
        public const int BattleLadder = 105;
        public const int Legion = 106;
        public const int Login = 107;
        public const int Carnival = 108;
        public const int Rally = 109;
        public const int Food = 110;
        public const int Market = 111;
        public const int WorldTree = 114;
        public const int IceSnow = 115;
        public const int Spring = 116;
        public const int Fishing = 117;
        public const int Fishing2 = 118;
        public const int Halloween = 119;
        public const int BubbleDragon = 120;
        public const int JumpMapGame = 121;
        public const int SpringOuting = 122;
        public const int PaperKite = 123;

        public const int Draw = 2106;
        public const int ShapeDraw = 2107;
        public const int RallyRush = 2108;
        public const int BattleWin = 2109;
        public const int BattleLose = 2110;
        public const int CastleFactory = 2111;
        public const int HeroLevelBreak = 2112;
        public const int UIClick = 2113;
        public const int LevelUp = 2114;

        protected string m_Name;
        protected AudioType m_AudioType;
        protected int m_MainID;
        protected int m_SubID;
        /// <summary>
        /// Read with QueryStringArrayS; the getter returns the stored array itself, so a caller
        /// that writes into it changes what every later reader sees.
        /// </summary>
        protected string[] m_Languages;
        protected bool m_noChinese;
        protected bool m_IsLoop;
        /// <summary>
        /// VolPercent and MusicPercent are floats, unlike the Fix64 columns in the other tables.
        /// </summary>
        protected float m_VolPercent;
        protected float m_MusicPercent;
        protected bool m_PlayPause;
        protected bool m_RecordSpeed;
        protected bool m_IsScene;
        protected bool m_Disable;

        public string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
        public AudioType AudioType { get { Initialize(); return m_AudioType; } protected set { m_AudioType = value; } }
        public int MainID { get { Initialize(); return m_MainID; } protected set { m_MainID = value; } }
        public int SubID { get { Initialize(); return m_SubID; } protected set { m_SubID = value; } }
        public string[] Languages { get { Initialize(); return m_Languages; } protected set { m_Languages = value; } }
        /// <summary>
        /// noChinese keeps its lower-case name, and the getter and the column key both use it
        /// exactly as written.
        /// </summary>
        public bool noChinese { get { Initialize(); return m_noChinese; } protected set { m_noChinese = value; } }
        public bool IsLoop { get { Initialize(); return m_IsLoop; } protected set { m_IsLoop = value; } }
        public float VolPercent { get { Initialize(); return m_VolPercent; } protected set { m_VolPercent = value; } }
        public float MusicPercent { get { Initialize(); return m_MusicPercent; } protected set { m_MusicPercent = value; } }
        public bool PlayPause { get { Initialize(); return m_PlayPause; } protected set { m_PlayPause = value; } }
        public bool RecordSpeed { get { Initialize(); return m_RecordSpeed; } protected set { m_RecordSpeed = value; } }
        public bool IsScene { get { Initialize(); return m_IsScene; } protected set { m_IsScene = value; } }
        public bool Disable { get { Initialize(); return m_Disable; } protected set { m_Disable = value; } }

        public AudioConfig()
        {
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Returns false on every call after the columns have been loaded so getters stay
            // cheap; the thirteen reads below run only while m_Initialized is false.
            if (m_Initialized == true)
                return false;

            Name = QueryString("Name");
            AudioType = QueryEnum<AudioType>("AudioType");
            MainID = QueryInt("MainID");
            SubID = QueryInt("SubID");
            Languages = QueryStringArrayS("Languages");
            noChinese = QueryBoolean("noChinese");
            IsLoop = QueryBoolean("IsLoop");
            VolPercent = QueryFloat("VolPercent");
            MusicPercent = QueryFloat("MusicPercent");
            PlayPause = QueryBoolean("PlayPause");
            RecordSpeed = QueryBoolean("RecordSpeed");
            IsScene = QueryBoolean("IsScene");
            Disable = QueryBoolean("Disable");

            return base.Initialize();
        }
    }
}
