/*
 * Loads a theme task table from Theme/ThemeRemnantTaskConfig, one ThemeRemnantTaskConfig per row.
 * The category derives from ThemeTaskConfigCategory, binds the row type to that file, and
 * publishes itself through the static Instance after its base EndInit. Each row overrides the No,
 * TaskId, Cond and TaskArg members of ThemeTaskConfig and adds two reward id and count pairs.
 * Every getter calls Initialize, which on the first read fills all eight fields through QueryInt
 * and then defers to ThemeTaskConfig.Initialize.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class ThemeRemnantTaskConfigCategory: ThemeTaskConfigCategory
    {
        /// <summary>
        /// Static; each EndInit overwrites it, so it is null until the first load of this type
        /// completes.
        /// </summary>
        public static ThemeRemnantTaskConfigCategory Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeRemnantTaskConfig); }
        }
        public override string ConfigFile
        {
            get { return "Theme/ThemeRemnantTaskConfig"; }
        }
        public override void EndInit()
        {
            
            // Instance is assigned only after base.EndInit returns, so a failing base load leaves
            // the previous value in place.
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary> 残阳似血(任务)</summary>
    public class ThemeRemnantTaskConfig: ThemeTaskConfig
    {
        
        /// <summary> 任务编号(App端用)</summary>
        protected int m_No = default;
        /// <summary> 任务编号(游戏服务端用)</summary>
        protected int m_TaskId = default;
        /// <summary> 任务需求数量(累积)</summary>
        protected int m_Cond = default;
        /// <summary> 任务条件参数，按实际情况填写</summary>
        protected int m_TaskArg = default;
        /// <summary> 奖励ID1</summary>
        protected int m_BonusId1 = default;
        /// <summary> 数量1</summary>
        protected int m_BonusNum1 = default;
        /// <summary> 奖励ID2</summary>
        protected int m_BonusId2 = default;
        /// <summary> 数量2</summary>
        protected int m_BonusNum2 = default;
		
        public override int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set
            {
                m_No = value;
            }
        }
		/// <summary> 任务编号(游戏服务端用) </summary>
        public override int TaskId
        {
            // Kept separate from No: each is read from its own column, and the field comments
            // describe No as the app-side number and TaskId as the game-server one.
            get
            {
                Initialize();
                return m_TaskId;
            }
            protected set
            {
                m_TaskId = value;
            }
        }
		/// <summary> 任务需求数量(累积) </summary>
        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }
		/// <summary> 任务条件参数，按实际情况填写 </summary>
        public override int TaskArg
        {
            // An override, so code that holds rows as ThemeTaskConfig reads this row's argument,
            // loaded lazily like every other column.
            get
            {
                Initialize();
                return m_TaskArg;
            }
            protected set
            {
                m_TaskArg = value;
            }
        }
		/// <summary> 奖励ID1 </summary>
        public int BonusId1
        {
            // BonusId1, BonusNum1, BonusId2 and BonusNum2 are declared here rather than
            // overridden, so code that holds only a ThemeTaskConfig reference cannot read them.
            get
            {
                Initialize();
                return m_BonusId1;
            }
            // The setter writes only the field, so its use inside Initialize does not call the
            // getter and cannot recurse.
            protected set
            {
                m_BonusId1 = value;
            }
        }
		/// <summary> 数量1 </summary>
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }
		/// <summary> 奖励ID2 </summary>
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }
		/// <summary> 数量2 </summary>
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        /// <summary>
        /// True because this row type carries the two bonus pairs.
        /// </summary>
        public ThemeRemnantTaskConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// A row that already has m_Initialized set returns false with no queries. Otherwise eight
        /// QueryInt calls run, from No through BonusNum2, before ThemeTaskConfig.Initialize. For
        /// example, the first read of Cond on a fresh row also loads both bonus pairs.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = QueryInt("No");
            TaskId = QueryInt("TaskId");
            Cond = QueryInt("Cond");
            TaskArg = QueryInt("TaskArg");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            return base.Initialize();
        }
    }
}
