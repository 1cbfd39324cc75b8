/*
 * Maps monster rows to a Scale factor and an Offset float array, loaded lazily the first time
 * either getter runs Initialize, and registers the MonsterConfig table through a category with a
 * static Instance.
 */
using ETModel;
using System;
namespace ETHotfix
{
    [ConfigAttribute(-1073741824)]
    public class MonsterConfigCategory : ACategory<MonsterConfig>
    {
        public static MonsterConfigCategory Instance;
        public override Type ConfigType => typeof(MonsterConfig);
        public override string ConfigFile => "MonsterConfig";
        /// <summary>
        /// Instance is assigned only after base.EndInit returns, so it does not point at this
        /// category during base setup, and a later category object replaces it.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class MonsterConfig : IConfig
    {
        protected float m_Scale;

        protected float[] m_Offset;

        public float Scale
        {
            get
            {
                Initialize();
                return m_Scale;
            }
            protected set
            {
                m_Scale = value;
            }
        }

        /// <summary>
        /// The getter returns the stored array itself, so a caller that changes an element changes
        /// it for every later reader of this row.
        /// </summary>
        public float[] Offset
        {
            get
            {
                Initialize();
                return m_Offset;
            }
            protected set
            {
                m_Offset = value;
            }
        }

        public MonsterConfig()
        {
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Scale = this.QueryFloat("Scale");
            Offset = this.QueryFloatArrayS("Offset");
            return base.Initialize();
        }
    }
}
