/*
 * Describes one level: its chapter, spawn interval, wave count, an array of detail ids and a
 * free-form DData bag. Table rows fill themselves lazily through Initialize. Create instead builds
 * a level in code that is already marked initialized and is then filled with the Set methods.
 * GetLevelLv and GetLastEnemy look up the Detail ids for the chapter through LevelHelper and
 * report on the first id that resolves.
 */
namespace ETHotfix
{
    public class LevelConfig : IConfig
    {
        // The tower (black tide) levels are chapter 50000, as BattleArgs_Tower reads them.
        public const int TowerTypeVal = 50000;

        protected int m_Chapter;
        protected float m_Interval;
        protected int m_Wave;
        protected int[] m_Detail;
        protected DData m_Data;

        /// <summary>
        /// 直接创建指定的关卡配表
        /// </summary>
        public static LevelConfig Create(int id)
        {
            // Setting m_Initialized stops later getters from running Initialize, which would
            // otherwise overwrite these values with row queries. Interval starts at 1.3 and Data
            // starts as a fresh DData.
            return new LevelConfig() { m_Initialized = true, Id = id, Interval = 1.3f,  Data = new DData() };
        }

        /// <summary>
        /// Public wrappers over the protected setters, so code that builds a level with Create can
        /// fill it in.
        /// </summary>
        public void SetChapter(int chapter)
        {
            Chapter = chapter;
        }

        public void SetWave(int wave)
        {
            Wave = wave;
        }

        public void SetDetail(int[] detail)
        {
            Detail = detail;
        }

        /// <summary>
        /// If Data is still the static IConfig.s_DData, a new DData is created, stored through DB
        /// under "Data" and used instead. This way, writing Display does not change the shared
        /// static bag.
        /// </summary>
        public void SetDisplay(int display)
        {
            if (Data == IConfig.s_DData)
            {
                var data = new DData();
                DB.SetData("Data", data);
                Data = data;
            }
            Data.SetInt("Display", display);
        }

        /// <summary>
        /// 获取战役的等级（第一个有效波次的等级）
        /// </summary>
        public int GetLevelLv()
        {
            // Returns 0 when Detail is null or empty or no id resolves; otherwise it returns the
            // Level of the first id that resolves. Example: Detail [4, 7], where 4 is missing and
            // 7 has Level 12, gives 12.
            int lv = 0;
            if (Detail == null)
                return lv;
            for (int i = 0; i < Detail.Length; ++i)
            {
                LevelDetailConfig detailConfig = LevelHelper.Instance.GetDetail(Chapter, Detail[i]);
                if (detailConfig == null)
                    continue;
                lv = detailConfig.Level;
                break;
            }
            return lv;
        }

        /// <summary>
        /// 获取战役的最后一个敌人Id（为了显示对应的界面，如果是小队显示城堡，其他显示本身）
        /// </summary>
        public int GetLastEnemy()
        {
            // Only the first resolvable id is examined, because both branches break. A team entry
            // yields its team's Castle, or 0 when TeamConfigCategory has no row for it; any other
            // entry yields its own UnitID.
            int unitId = 0;
            if (Detail == null)
                return unitId;
            for (int i = 0; i < Detail.Length; ++i)
            {
                LevelDetailConfig detailConfig = LevelHelper.Instance.GetDetail(Chapter, Detail[i]);
                if (detailConfig == null)
                    continue;
                if (detailConfig.IsTeam)
                {
                    unitId = TeamConfigCategory.Instance.Get(detailConfig.UnitID)?.Castle ?? 0;
                    break;
                }
                else
                {
                    unitId = detailConfig.UnitID;
                    break;
                }
            }

            return unitId;
        }

        public int Chapter
        {
            get
            {
                Initialize();
                return this.m_Chapter;
            }
            protected set
            {
                this.m_Chapter = value;
            }
        }
        public float Interval
        {
            get
            {
                Initialize();
                return this.m_Interval;
            }
            protected set
            {
                this.m_Interval = value;
            }
        }
        public int Wave
        {
            get
            {
                Initialize();
                return this.m_Wave;
            }
            protected set
            {
                this.m_Wave = value;
            }
        }
        public int[] Detail
        {
            get
            {
                Initialize();
                return this.m_Detail;
            }
            protected set
            {
                this.m_Detail = value;
            }
        }

        public DData Data
        {
            get
            {
                Initialize();
                return m_Data;
            }
            protected set
            {
                m_Data = value;
            }
        }

        public LevelConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Levels made by Create never get here with the flag clear, so their values are never
        /// replaced by row queries.
        /// </summary>
        public override bool Initialize()
        {
            if (this.m_Initialized)
                return false;

            this.Chapter = QueryInt("Chapter");
            this.Interval = QueryFloat("Interval");
            this.Wave = QueryInt("Wave");
            this.Detail = QueryIntArrayS("Detail");
            this.Data = QueryDataS("Data");
            return base.Initialize();
        }
    }
}
