/*
 * Loads and caches level data for chapters. Awake reads the chapter configs to record each
 * chapter's pre-level count and the highest battle chapter, then loads each chapter's bonus table
 * into dictionaries keyed by chapter * 100 + level. Level layouts load lazily: GetLevel calls
 * FillLevels on a cache miss, which parses a whole chapter file (or a 1000- or 600-level slice of
 * one), expands template rows, and fills m_LevelDict, m_LevelDetailDict and m_LevelBoss together.
 * InitLevelTeamData builds an enemy team from a loaded level's details and stores it in the
 * level's Data, so it is built once per level. The remaining methods are lookups over these
 * dictionaries or arithmetic on chapter and level numbers, returning 0 or null when nothing is
 * found.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Singleton component whose tables are filled in Awake. The bonus getters and GetLevelChapter
    /// depend on Awake having run, while level layouts fill in on demand.
    /// </summary>
    [HideInHierarchy]
    public class LevelHelper : SingleComponent<LevelHelper>
    {
        /// <summary>
        /// Loaded levels keyed by GetLevelKey(chapter, level). FillLevels fills it, and GetLevel
        /// reads it under a lock.
        /// </summary>
        private Dictionary<int, LevelConfig> m_LevelDict;
        /// <summary>
        /// Outer key is the chapter. Inner key is the detail id, which is the config row Id or, for
        /// template-expanded units, minus (row Id * 100 + template row number).
        /// </summary>
        private Dictionary<int, Dictionary<int, LevelDetailConfig>> m_LevelDetailDict;
        /// <summary>
        /// Maps a chapter id to that chapter's PreLevelNum, the count of levels before it. Only
        /// chapters with Id below 49999 are recorded.
        /// </summary>
        private Dictionary<int, int> m_PreLevelsDict;
        /// <summary>
        /// Taken from the chapter with the highest Id below 49999. MaxBattleLevel is that chapter's
        /// PreLevelNum + LevelNum, e.g. 40 + 50 = 90.
        /// </summary>
        public int MaxBattleChapter { get; private set; }
        public int MaxBattleLevel { get; private set; }
        /// <summary>
        /// 最大副本等级
        /// </summary>
        public int MaxLevel { get; private set; }

        /// <summary>
        /// Win and explore reward tables, each keyed by GetLevelKey and filled by LoadBonusConfig.
        /// The first row seen for a key wins.
        /// </summary>
        private Dictionary<int, int> m_LevelGolds;
        private Dictionary<int, int> m_LevelExps;
        private Dictionary<int, int> m_LevelUnitExps;
        private Dictionary<int, int> m_LevelExploreGolds;
        private Dictionary<int, int> m_LevelExploreExps;
        private Dictionary<int, int> m_LevelExploreUnitExps;

        //探索模式额外产出，龙魂
        private Dictionary<int, int> m_LevelExploreDust;
        //城堡等级限制 Key=副本ID Value=城堡等级
        Dictionary<int, int> m_CastleLimit;
        /// <summary>
        /// Boss details per level key. The list is cleared whenever FillLevels starts that level,
        /// so a reload does not append duplicates.
        /// </summary>
        private Dictionary<int, List<LevelDetailConfig>> m_LevelBoss;
        //额外产出Key:关卡id，Value:道具
        Dictionary<int, List<ExtItem>> m_LevelExtItems;
        //关卡类型 1免费 2付费
        private Dictionary<int, int> m_BattleType;

        public void Awake()
        {
            // Assigned here as a constant, not read from config.
            MaxLevel = 200;
            m_LevelDict = new Dictionary<int, LevelConfig>();
            m_LevelDetailDict = new Dictionary<int, Dictionary<int, LevelDetailConfig>>();
            m_CastleLimit = new Dictionary<int, int>();
            m_PreLevelsDict = new Dictionary<int, int>();
            MaxBattleChapter = 0;
            MaxBattleLevel = 0;
            // Chapter ids at or above 49999 are skipped, so they affect neither the maximums nor
            // m_PreLevelsDict.
            var chapters = Game.Scene.GetComponent<ConfigComponent>().GetAll(typeof(ChapterConfig));
            foreach (ChapterConfig chapter in chapters)
            {
                if (chapter.Id >= 49999)
                {
                    continue;
                }

                if (chapter.Id > MaxBattleChapter)
                {
                    MaxBattleChapter = chapter.Id;
                    // Only the highest chapter's totals survive, since the check above replaces
                    // them whenever a larger Id appears.
                    MaxBattleLevel = chapter.PreLevelNum + chapter.LevelNum;
                }

                m_PreLevelsDict[chapter.Id] = chapter.PreLevelNum;
            }

            // These must exist before the loop below, because LoadBonusConfig adds into them.
            m_LevelExps = new Dictionary<int, int>();
            m_LevelGolds = new Dictionary<int, int>();
            m_LevelUnitExps = new Dictionary<int, int>();
            m_LevelExploreExps = new Dictionary<int, int>();
            m_LevelExploreGolds = new Dictionary<int, int>();
            m_LevelExploreUnitExps = new Dictionary<int, int>();
            m_LevelExploreDust = new Dictionary<int, int>();
            m_LevelBoss = new Dictionary<int, List<LevelDetailConfig>>();
            m_LevelExtItems = new Dictionary<int, List<ExtItem>>();
            m_BattleType = new Dictionary<int, int>();

            // Every chapter number from 1 to MaxBattleChapter needs a ChapterBonus file. A missing
            // one throws out of Awake, and the chapters after it are not loaded.
            for (int chapter = 1; chapter <= this.MaxBattleChapter; chapter++)
            {
                LoadBonusConfig(chapter);
            }
        }

        /// <summary>
        /// 是否顺序生成的Level章节
        /// </summary>
        /// <param name="chapter"></param>
        /// <returns>顺序返回true</returns>
        bool IsOrderChapter(int chapter)
        {
            // The chapter number is cast to LevelType. The listed types have bonus rows that are
            // not in level order, so GetLevelBouns matches them by their Level field instead of by
            // array index.
            switch ((LevelType)chapter)
            {
                case LevelType.SecretMap:
                case LevelType.Dungeon:
                case LevelType.TrialTowerSingle:
                case LevelType.TrialTowerAll:
                case LevelType.JobTrial1:
                case LevelType.JobTrial2:
                case LevelType.JobTrial3:
                case LevelType.JobTrial4:
                case LevelType.Display:
                    return false;
            }

            return true;
        }

        private void FillLevels(int chapter, int level)
        {
            try
            {
                IsOrderChapter(chapter);
                // Chapters from 49999 up use the LevelType name in the file name, as
                // "{name}Chapter". Lower chapters use Chapter_{n}.
                string chapterCfgPatten = chapter >= 49999 ? $"{(LevelType)chapter}Chapter" : $"Chapter_{chapter}";
                // Some large chapters are split across files by level range. For 50000, level 1000
                // is in file 1 and level 1001 is in file 2; the other listed chapters hold 600
                // levels per file.
                switch (chapter)
                {
                    case 50000:
                        chapterCfgPatten = $"{(LevelType)chapter}Chapter{((level - 1) / 1000) + 1}";
                        break;
                    case 125000:
                    case 180000:
                    case 300000:
                    case 320000:
                    case 340000:
                    case 360000:
                        chapterCfgPatten = $"{(LevelType)chapter}Chapter{((level - 1) / 600) + 1}";
                        break;
                }
                // The whole file is parsed, so one call fills every level the file contains, not
                // just the requested one.
                var levelFills = ConfigHelper.GetDatas($"{"Chapters"}/{chapterCfgPatten}", ".bytes");
                if (levelFills == null)
                {
                    Log.Error($"找不到指定关卡的配置文件： [{chapter}_{level}]");
                    return;
                }

                LevelConfig levelConfig = null;
                int newLevelKey = 0;
                // Collects the detail ids of the level being built. It is borrowed from Pools and
                // released after the last level is saved.
                List<int> detailList = Pools.GetList<int>();
                // Saves the level that is being collected. Details are sorted by SortDetail, so
                // every id must already be in m_LevelDetailDict before this runs. The list is
                // reset for the next level.
                void FixClear()
                {
                    if (levelConfig != null)
                    {
                        // SortQ keys each id with SortDetail, which gives 0 to any id that has no
                        // stored detail.
                        SortHelper.SortQ(detailList, id => SortDetail(chapter, id), false);
                        levelConfig.SetChapter(chapter);
                        levelConfig.SetDetail(detailList.ToArray());
                        m_LevelDict[levelConfig.Id] = levelConfig;
                        detailList.Clear();
                        levelConfig = null;
                    }
                }

                // Rows are expected to be grouped by level. A level is saved as soon as a row with
                // a different level appears, so rows of one level split by another level would
                // build a second LevelConfig, which overwrites the first in m_LevelDict.
                for (int i = 0; i < levelFills.Length; i++)
                {
                    var fill = levelFills[i];
                    int newId = fill.QueryInt("Id", 0);
                    // Row Ids carry the level in their hundreds. For example, row 1205 belongs to
                    // level 12, and its key is chapter * 100 + 12.
                    int realLevel = newId / 100;
                    newLevelKey = GetLevelKey(chapter, realLevel);

                    if (levelConfig != null && levelConfig.Id != newLevelKey)
                    {
                        FixClear();
                    }

                    LevelDetailConfig newDetail = GetDetail(fill);
                    // Disabled rows are dropped before a LevelConfig is created. A level whose
                    // rows are all disabled gets no entry, and GetLevel returns null for it.
                    if (newDetail == null || newDetail.Disable)
                    {
                        continue;
                    }

                    int rowId = newId;
                    int unitId = 0;
                    int totalLevel = 0;
                    int totalLv = newDetail.Level;
                    int totalShowLv = newDetail.ShowLv;
                    // A negative UnitID points at a group of LevelTemplate rows instead of a unit.
                    // unitId holds its absolute value and stays 0 for plain rows.
                    if (newDetail.UnitID < 0)
                    {
                        unitId = -newDetail.UnitID;
                    }

                    if (levelConfig == null)
                    {
                        // Starting a level clears any boss list left from an earlier load of the
                        // same key.
                        m_LevelBoss.Remove(newLevelKey);
                        levelConfig = LevelConfig.Create(newLevelKey);
                    }
                    // For a plain row this loop runs once and breaks at the end. For a template
                    // reference it runs once per template row, until a lookup returns null.
                    while (true)
                    {
                        if (unitId > 0)
                        {
                            totalLevel += 1;
                            // Template rows are numbered from 1 under unitId * 100. For example,
                            // UnitID -7 reads templates 701, 702 and so on, and stops at the first
                            // missing number.
                            var template = LevelTemplateCategory.Instance.Get(unitId * 100 + totalLevel);
                            if (template == null)
                            {
                                break;
                            }

                            // The template's data replaces the row's and is imported as a new
                            // detail. Its id then becomes negative, e.g. -120503 for row 1205 and
                            // template row 3.
                            fill = template.GetDb();
                            newDetail = GetDetail(fill);
                            // Every template unit takes the referring row's Level and ShowLv.
                            newDetail.SetLevel(totalLv, totalShowLv);
                            if (newDetail.Disable)
                            {
                                // totalLevel has already advanced, so skipping a disabled template
                                // moves on to the next one.
                                continue;
                            }

                            // Details from templates get negative ids made from the referring row
                            // Id and the template row number, which replace the row Id.
                            newId = -(rowId * 100 + totalLevel);
                        }

                        // A single unit must exist in UnitConfig. A bad unit id stops this row,
                        // including any template rows it has not yet reached.
                        if (!newDetail.IsTeam)
                        {
                            var unitCfg = UnitConfigCategory.Instance.Get(newDetail.UnitID);
                            if (unitCfg == null)
                            {
                                Log.Error($"[{chapter}_{newId}]配置了错误的单位: {newDetail.UnitID}");
                                break;
                            }

                            // Boss units are recorded per level for GetLevelBoss and
                            // GetLevelBossDetails.
                            if (unitCfg.MonsterType == MonsterType.Boss)
                            {
                                if (!m_LevelBoss.ContainsKey(newLevelKey))
                                {
                                    m_LevelBoss.Add(newLevelKey, new List<LevelDetailConfig>());
                                }
                                m_LevelBoss[newLevelKey].Add(newDetail);
                            }
                        }
                        else
                        {
                            var teamCfg = TeamConfigCategory.Instance.Get(newDetail.UnitID);
                            // A team needs both a TeamConfig and a valid castle unit. On failure a
                            // plain row is dropped, while a template row skips to the next
                            // template.
                            if (teamCfg == null || UnitConfigCategory.Instance.Get(teamCfg.Castle) == null)
                            {
                                Log.Error($"{(unitId > 0 ? "LevelTemplate" : $"{chapter}_{realLevel}")}: [{newDetail.Id}]配置了错误的队伍单位Id： {newDetail.UnitID}");
                                if (unitId == 0)
                                {
                                    break;
                                }
                                continue;
                            }
                        }

                        // A Display flag in the detail's Other data makes its unit the level's
                        // display unit. A later flagged detail replaces an earlier one.
                        if (newDetail.Other.QueryBoolean("Display"))
                        {
                            levelConfig.SetDisplay(newDetail.UnitID);
                        }

                        // The level's Wave ends up as the highest wave among its kept details.
                        if (levelConfig.Wave < newDetail.Wave)
                        {
                            levelConfig.SetWave(newDetail.Wave);
                        }

                        // The id added to the level's list is the same key the detail is stored
                        // under here. SortDetail and InitLevelTeamData use that key to read it
                        // back.
                        detailList.Add(newId);
                        if (!m_LevelDetailDict.ContainsKey(chapter))
                        {
                            m_LevelDetailDict.Add(chapter, new Dictionary<int, LevelDetailConfig>());
                        }
                        m_LevelDetailDict[chapter][newId] = newDetail;
                        if (unitId == 0)
                        {
                            break;
                        }
                    }
                }

                // Saves the last level collected, since no following row triggers its save.
                FixClear();
                Pools.Release(detailList);
            }
            catch (Exception e)
            {
                // The exception is logged. Levels saved before it stay cached; the rest stay
                // missing, so GetLevel returns null for them.
                Log.Error($"读取关卡的配置错误：[{chapter}_{level}]\n{e}");
            }
        }

        /// <summary>
        /// Builds a sort key for a detail id from BattleCompareUtil.SortMonster. Unknown ids map to
        /// 0.
        /// </summary>
        ulong SortDetail(int chapter, int index)
        {
            var detail = GetDetail(chapter, index);
            if (detail == null)
            {
                return 0;
            }

            return BattleCompareUtil.SortMonster(detail);
        }

        /// <summary>
        /// Finds the row whose Id equals level. It first tries index level - 1, which works when
        /// Ids run 1, 2, 3 without gaps; otherwise it binary-searches, which assumes the Ids are in
        /// ascending order. For Ids 1, 2, 3, 5, 8 and level 5, arr[4] has Id 8, so the search finds
        /// index 3. Returns null when no Id matches.
        /// </summary>
        ETModel.DData GetLvStr(ETModel.DData[] arr, int level)
        {
            static int GetLv(ETModel.DData temp) => temp.QueryInt("Id");
            if (arr.Length >= level)
            {
                var data = arr[level - 1];
                int lv = GetLv(data);
                if (lv == level)
                {
                    return data;
                }
            }

            // 部分关卡配置等级是不成区间的, 需要二分查找
            int left = 0, right = arr.Length - 1;
            while (left <= right)
            {
                int middle = (left + right) / 2;
                var data = arr[middle];
                int lv = GetLv(data);
                if (level == lv)
                {
                    return data;
                }

                if (level > lv)
                {
                    left = middle + 1;
                }
                else
                {
                    right = middle - 1;
                }
            }
            return null;
        }

        /// <summary>
        /// Always returns a new LevelDetailConfig. If Import throws, the error is logged and the
        /// partly imported object is still returned.
        /// </summary>
        LevelDetailConfig GetDetail(DData data)
        {
            var detail = new LevelDetailConfig();
            try
            {
                detail.Import(data);
            }
            catch (Exception e)
            {
                Log.Error($"指定关卡的配置错误: {data}\n{e}");
            }
            return detail;
        }

        /// <summary>
        /// Example: chapter 3, level 12 gives 312.
        /// </summary>
        public int GetLevelKey(int chapter, int level)
        {
            return chapter * 100 + level;
        }

        public LevelConfig GetLevel(int chapter, int level)
        {
            int key = GetLevelKey(chapter, level);
            // The lock covers both the check and the load, so concurrent callers do not fill the
            // same chapter twice. If the load does not produce the key, null is returned and the
            // next call tries loading again.
            lock (m_LevelDict)
            {
                if (!m_LevelDict.ContainsKey(key))
                {
                    FillLevels(chapter, level);
                }

                if (m_LevelDict.ContainsKey(key))
                {
                    return m_LevelDict[key];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取缓存的关卡队伍数据
        /// </summary>
        /// <param name="levelConfig"></param>
        /// <returns></returns>
        public DData GetLevelTeam(LevelConfig levelConfig)
        {
            // The cached team stays in levelConfig.Data. Callers get a separate DData filled from
            // it by DDataHelper.CopyEx.
            var team = this.InitLevelTeamData(levelConfig);
            if (team == null)
            {
                return null;
            }

            var cloneTeam = new DData();
            DDataHelper.CopyEx(cloneTeam, team);
            return cloneTeam;
        }

        /// <summary>
        /// 初始化关卡队伍数据
        /// </summary>
        /// <param name="levelConfig"></param>
        private DData InitLevelTeamData(LevelConfig levelConfig)
        {
            // A NoTeam marker records an earlier build that found no team details, so the details
            // are not scanned again.
            if (levelConfig == null || levelConfig.Data == null || levelConfig.Data.ContainsKey("NoTeam"))
            {
                return null;
            }

            var levelDB = levelConfig.Data;
            // A stored Team is the result of an earlier call and is returned as it is.
            if (levelDB.ContainsKey("Team"))
            {
                return levelDB.QueryData("Team");
            }

            DData teamDb = null;
            DData teamInfoDb = null;
            DData holyDb = null;
            DData throneDb = null;
            List<DData> slotInfos = null;
            List<int> slots = null;
            foreach (int detailId in levelConfig.Detail)
            {
                var detailCfg = this.GetDetail(levelConfig.Chapter, detailId);
                // Only wave-0 details whose Num is above 100 become team slots, and Num is used as
                // the slot number.
                if (detailCfg.Wave == 0 && detailCfg.Num > 100)
                {
                    // The team structure is created on the first matching detail, with TeamType
                    // 999. It is kept even if that detail's unit lookup fails below.
                    if (teamDb == null)
                    {
                        teamDb = new DData();
                        teamInfoDb = new DData("TeamType", 999);
                        slotInfos = new List<DData>();
                        slots = new List<int>();
                        teamInfoDb.Set("SlotInfos", slotInfos);
                        teamInfoDb.Set("slots", slots);
                        teamDb.SetData("team", teamInfoDb);
                    }

                    var unitCfg = UnitConfigCategory.Instance.Get(detailCfg.UnitID);
                    if (unitCfg == null)
                    {
                        continue;
                    }

                    // A castle unit also supplies the team Shape, set only when positive, and an
                    // ExtTeam block that is merged into the team root.
                    if (unitCfg.IsCastle)
                    {
                        int shape = detailCfg.Other.QueryInt("Shape", 0);
                        if (shape > 0)
                        {
                            teamInfoDb.SetInt("Shape", shape);
                        }

                        var ext = detailCfg.Other.QueryData("ExtTeam");
                        if (ext != null)
                        {
                            DDataHelper.CopyEx(teamDb, ext);
                        }
                    }

                    //test 201 守卫 202 商队
                    int slotIndex = detailCfg.Num;
                    // Only Num 202 is skipped here; 201 fails the test and becomes a slot.
                    if (slotIndex > 201 && slotIndex <= 202)
                    {
                        continue;
                    }

                    slots.Add(slotIndex);

                    // StarLevel from the detail is used when positive; otherwise the unit's
                    // default comes from UnitQualityConfigCategory.
                    int starLevel = detailCfg.Other.QueryInt("StarLevel");
                    if (starLevel <= 0)
                    {
                        starLevel = UnitQualityConfigCategory.Instance.GetDefaultQuality(detailCfg.UnitID);
                    }

                    //品质如果非0就取关卡配置的品质
                    int quality = detailCfg.Other.QueryInt("Quality");
                    if (quality <= 0)
                    {
                        quality = unitCfg.Quality;
                    }

                    // Each slot gets a fresh IID from IdGenerater. Since the team is cached, those
                    // ids stay fixed for the level afterwards.
                    var slotDb = new DData(6);
                    long id = IdGenerater.GenerateId();
                    slotDb.Set("IID", id);
                    slotDb.Set("UnitId", detailCfg.UnitID);
                    slotDb.Set("Level", detailCfg.Level);
                    slotDb.Set("Slot", detailCfg.Num);
                    slotDb.Set("StarLevel", starLevel);
                    slotDb.Set("Quality", quality);
                    slotInfos.Add(slotDb);

                    // Holy items are keyed by the hero's unit id as a string, so a second detail
                    // with the same hero overwrites the first.
                    if (unitCfg.IsHero && detailCfg.HolyLevel > 0)
                    {
                        holyDb ??= new DData();
                        holyDb.Set(detailCfg.UnitID.ToString(), new DData("lv", detailCfg.HolyLevel));
                    }

                    // Thrones are keyed by throne id and bound to this slot's IID through "us".
                    // Level is at least 1 and star at least 0, so a configured ThroneLevel of 0 is
                    // stored as 1.
                    int throneId = detailCfg.Other.QueryInt("ThroneId");
                    if (unitCfg.IsHero && throneId > 0)
                    {
                        throneDb ??= new DData();
                        int throneLevel = Math.Max(1, detailCfg.Other.QueryInt("ThroneLevel"));
                        int throneStar = Math.Max(0, detailCfg.Other.QueryInt("ThroneStar"));
                        throneDb.Set(throneId.ToString(), new DData("us", new long[] { id }, "lv", throneLevel, "st", throneStar));
                    }
                }
            }

            // With no matching detail, NoTeam is stored so the next call returns null at once.
            if (teamDb == null)
            {
                levelConfig.Data.SetBoolean("NoTeam", true);
            }
            else
            {
                if (holyDb != null)
                {
                    // An ExtTeam copied earlier may already hold HolyItems or Thrones. After the
                    // error is logged, the built data replaces it.
                    if (teamDb.ContainsKey("HolyItems"))
                    {
                        Log.Error($"{levelConfig.Id} 关卡存在多个圣物HolyItems数据，请检查配置！");
                    }
                    teamDb.SetData("HolyItems", holyDb);
                }

                if (throneDb != null)
                {
                    if (teamDb.ContainsKey("Thrones"))
                    {
                        Log.Error($"{levelConfig.Id} 关卡存在多个契物Thrones数据，请检查配置！");
                    }
                    teamDb.SetData("Thrones", throneDb);
                }
                levelConfig.Data.SetData("Team", teamDb);
                // Slots are sorted by a packed key: the slot number in the low 20 bits, then a
                // flag bit at 21 for army units and at 22 for castle units. Units missing from
                // config get only the slot part.
                SortHelper.SortQ(slotInfos, slotDb =>
                {
                    ulong sort = 0;

                    int pos = slotDb.QueryInt("Slot");
                    SortHelper.SetSortValueBits(ref sort, offset: 0, bits: 20, value: pos, ascending: true);

                    int slotUnitId = slotDb.QueryInt("UnitId");
                    var slotUnitCfg = UnitConfigCategory.Instance.Get(slotUnitId);
                    if (slotUnitCfg != null)
                    {
                        SortHelper.SetSortValueBits(ref sort, offset: 21, value: slotUnitCfg.UnitType == UnitType.Army);
                        SortHelper.SetSortValueBits(ref sort, offset: 22, value: slotUnitCfg.UnitType == UnitType.Castle);
                    }
                    return sort;
                }, false);
            }

            return teamDb;
        }

        public int GetLevelNum(int chapter)
        {
            // CommonHelper's count is used when it is positive. Otherwise the chapter config's
            // LevelNum is used, or 40 when the chapter is not configured.
            int levelNum = CommonHelper.Instance.GetLevelNum(chapter);
            if (levelNum <= 0)
            {
                return ChapterConfigCategory.Instance.Get(chapter)?.LevelNum ?? 40;
            }
            return levelNum;
        }

        /// <summary>
        /// 一个章节打完
        /// </summary>
        /// <param name="lv">第几关</param>
        /// <returns></returns>
        public bool IsFinishLv(int chapter, int lv)
        {
            // True only past the last level: with 40 levels, level 41 is finished and level 40 is
            // not.
            int totalNum = GetLevelNum(chapter);
            return lv > totalNum;
        }

        /// <summary>
        /// 获取boss关卡
        /// </summary>
        /// <returns></returns>
        public List<int> GetBossLv(int chapter)
        {
            // Lists each multiple of 10 below the level count, then the last level. 35 levels give
            // 10, 20, 30, 35; 40 levels give 10, 20, 30, 40, because the loop stops at 40 before
            // adding it; 5 levels give only 5.
            List<int> bossLv = new List<int>();
            int totalNum = GetLevelNum(chapter);
            int count = totalNum / 10;
            for (int i = 1; i <= count; i++)
            {
                if (i * 10 >= totalNum)
                {
                    break;
                }

                bossLv.Add(i * 10);
            }

            bossLv.Add(totalNum);
            return bossLv;
        }

        /// <summary>
        /// 关卡是否boss战
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public bool IsBossLv(int chapter, int level)
        {
            // Every multiple of 10 counts as a boss level, even past the level count; otherwise
            // only the last level does.
            if (level % 10 == 0)
            {
                return true;
            }

            int totalNum = GetLevelNum(chapter);
            return level == totalNum;
        }

        public bool IsLastLv(int chapter, int level)
        {
            int totalNum = GetLevelNum(chapter);
            return level == totalNum;
        }

        public int GetLevelDirect(LevelBirthDirect direct)
        {
            // Only the two left-facing directions give -1; every other value, including unlisted
            // ones, gives 1.
            int goRight = 1;
            switch (direct)
            {
                case LevelBirthDirect.DLeft:
                case LevelBirthDirect.DUpLeft:
                    goRight = -1;
                    break;
            }

            return goRight;
        }

        public LevelDetailConfig GetDetail(int chapter, int key)
        {
            if (m_LevelDetailDict.ContainsKey(chapter) && m_LevelDetailDict[chapter].ContainsKey(key))
            {
                return m_LevelDetailDict[chapter][key];
            }
            return null;
        }

        /// <summary>
        /// Picks the highest chapter whose pre-level count is below totalLv and returns the level
        /// within it. With pre-levels {1: 0, 2: 40, 3: 90}, totalLv 95 gives chapter 3, level 5,
        /// and totalLv 40 gives chapter 1, level 40. The chapter &lt;= kv.Key test keeps the result
        /// from moving to a lower chapter whatever the dictionary order; with no match, chapter 1
        /// and totalLv are returned.
        /// </summary>
        public int GetLevelChapter(int totalLv, out int level)
        {
            int chapter = 1;
            level = totalLv;
            foreach (var kv in m_PreLevelsDict)
            {
                if (totalLv > kv.Value && chapter <= kv.Key)
                {
                    chapter = kv.Key;
                    level = totalLv - kv.Value;
                }
            }

            return chapter;
        }

        /// <summary>
        /// 根据配置的章节,获取该章节前置关卡数
        /// </summary>
        /// <param name="chapter"></param>
        /// <returns></returns>
        public int GetPreLevelCount(int chapter)
        {
            // Returns 0 for unknown chapters and for chapters at or above 49999, which Awake never
            // records.
            if (m_PreLevelsDict.ContainsKey(chapter))
            {
                return m_PreLevelsDict[chapter];
            }
            return 0;
        }

        /// <summary>
        /// 根据关卡获取章节
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetLevelToChapter(int level)
        {
            // Returns the chapter whose pre-level count equals level exactly, i.e. the chapter
            // that starts right after that overall level. With {2: 40}, level 40 gives 2; 0 when
            // nothing matches.
            foreach (var kv in m_PreLevelsDict)
            {
                if (kv.Value == level)
                {
                    return kv.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// 该章节共多少关
        /// </summary>
        /// <param name="chapter"></param>
        /// <returns></returns>
        public int GetTotalLevelCount(int chapter)
        {
            // Gives the overall level count at the end of the chapter, e.g. PreLevelNum 40 +
            // LevelNum 50 = 90, or 0 for an unknown chapter.
            var reposChapter = ChapterConfigCategory.Instance.Get(chapter);
            if (reposChapter != null)
            {
                return reposChapter.LevelNum + reposChapter.PreLevelNum;
            }

            return 0;
        }

        /// <summary>
        /// 获取目前该章节共经过多少关卡
        /// 没有通关时为isPass=true 已通关时为isPass=false
        /// </summary>
        /// <param name="chapter">章节</param>
        /// <param name="level">关卡</param>
        /// <param name="isPass">是否成功</param>
        /// <returns></returns>
        public int GetTotalLevelCount(int chapter, int level, bool isPass = true)
        {
            // Worked example with PreLevelNum 40 and LevelNum 50: level 12 with isPass true counts
            // 11 done and gives 51, while level 60 with isPass false is capped at 50 and gives 90.
            // An unknown chapter returns the adjusted level alone.
            int levelNum = level;
            if (isPass)
            {
                levelNum = levelNum - 1;
            }

            //取配置表中章节表的数据
            var reposChapter = ChapterConfigCategory.Instance.Get(chapter);
            if (reposChapter != null)
            {
                if (levelNum > reposChapter.LevelNum)
                {
                    levelNum = reposChapter.LevelNum;
                }

                //配置表中前置关卡数与章节内关卡数
                return reposChapter.PreLevelNum + levelNum;
            }

            return levelNum;
        }

        //加载章节金币经验
        public void LoadBonusConfig(int chapter)
        {
            // Each ChapterBonus row gives rewards for one level, keyed by chapter * 100 + the
            // row's Id.
            string cfgStr = $"Chapters/ChapterBonus_{chapter}";
            DData[] arr = ConfigHelper.GetDatas(cfgStr, ".bytes");
            // A missing or empty file throws, unlike the level loaders, which only log.
            if (arr == null || arr.Length == 0)
            {
                throw new Exception($"不存在章节{chapter}的金币经验配置信息！请检查");
            }

            for (int i = 0; i < arr.Length; ++i)
            {
                var db = arr[i];
                int level = db.QueryInt("Id", 0);
                int exp = db.QueryInt("WinExp", 0);
                int gold = db.QueryInt("WinGold", 0);
                int unitExp = db.QueryInt("WinUnitExp", 0);
                int exploreExp = db.QueryInt("ExploreExp", 0);
                int exploreGold = db.QueryInt("ExploreGold", 0);
                int exploreTalent = db.QueryInt("ExploreDust", 0);
                int exploreUnitExp = db.QueryInt("ExploreUnitExp", 0);
                int limitLevel = db.QueryInt("LimitLevel", 0);
                int battleType = db.QueryInt("BattleType", 0);
                int key = GetLevelKey(chapter, level);
                // Each table keeps the first value for a key, so a repeated Id in the file is
                // ignored.
                if (!m_LevelExps.ContainsKey(key))
                {
                    m_LevelExps.Add(key, exp);
                }

                if (!m_LevelGolds.ContainsKey(key))
                {
                    m_LevelGolds.Add(key, gold);
                }

                if (!m_LevelUnitExps.ContainsKey(key))
                {
                    m_LevelUnitExps.Add(key, unitExp);
                }

                if (!m_LevelExploreExps.ContainsKey(key))
                {
                    m_LevelExploreExps.Add(key, exploreExp);
                }

                if (!m_LevelExploreDust.ContainsKey(key))
                {
                    m_LevelExploreDust.Add(key, exploreTalent);
                }

                if (!m_LevelExploreUnitExps.ContainsKey(key))
                {
                    m_LevelExploreUnitExps.Add(key, exploreUnitExp);
                }

                if (!m_LevelExploreGolds.ContainsKey(key))
                {
                    m_LevelExploreGolds.Add(key, exploreGold);
                }

                // Only positive limits are stored, so m_CastleLimit holds just the levels where a
                // limit is configured; GetLimitLevel reads it as ranges.
                if (limitLevel > 0)
                {
                    m_CastleLimit.Add(key, limitLevel);
                }

                if (!m_BattleType.ContainsKey(key))
                {
                    m_BattleType.Add(key, battleType);
                }

                //额外产出
                DData extItemData = db.QueryData("ExtItems");
                // Each entry of ExtItems becomes an ExtItem, with its key as the item id and its
                // value as the amount.
                if (extItemData != null && !m_LevelExtItems.ContainsKey(key))
                {
                    List<ExtItem> extItems = new List<ExtItem>();
                    foreach (var item in extItemData)
                    {
                        extItems.Add(new ExtItem(item.Key, item.Value));
                    }

                    m_LevelExtItems.Add(key, extItems);
                }
            }
        }

        /// <summary>
        /// Reads the LevelType-named bonus file on every call instead of using the cached tables.
        /// Ordered chapters index rows by level - 1; others search for a row whose Level field
        /// matches. Returns null when no row fits; if Import throws, the partly filled config is
        /// returned after logging.
        /// </summary>
        public LevelBonusConfig GetLevelBouns(LevelType levelType, int level)
        {
            int chapter = (int)levelType;
            string cfgStr = $"Chapters/ChapterBonus_{levelType}";
            var arr = ConfigHelper.GetDatas(cfgStr, ".bytes");
            DData db = null;
            if (IsOrderChapter(chapter))
            {
                if (arr.Length >= level)
                {
                    db = arr[level - 1];
                }
            }
            else
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    var temp = arr[i];
                    if (temp.QueryInt("Level", 0) == level)
                    {
                        db = temp;
                        break;
                    }
                }
            }

            if (db == null)
            {
                Log.Error($"尝试关卡奖励配置失败: {levelType}-{level}");
                return null;
            }

            LevelBonusConfig bonus = new LevelBonusConfig();
            try
            {
                // Chapter is written into the row itself before import, so the imported config
                // carries it.
                db.SetInt("Chapter", chapter);
                bonus.Import(db);
            }
            catch (Exception e)
            {
                Log.Error($"{levelType}指定关卡{level}的配置错误: {db}\n{e}");
            }
            return bonus;
        }

        public int GetLevelGold(int chapter, int level)
        {
            // Like the other reward getters, returns 0 when the level has no bonus row.
            int key = GetBonusLevelKey(chapter, level);
            if (m_LevelGolds.ContainsKey(key))
            {
                return m_LevelGolds[key];
            }
            return 0;
        }

        public int GetLevelExp(int chapter, int level)
        {
            int key = GetBonusLevelKey(chapter, level);
            if (m_LevelExps.ContainsKey(key))
            {
                return m_LevelExps[key];
            }
            return 0;
        }

        /// <summary>
        /// 城防战斗后获取兵卡的经验
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetLevelUnitExp(int chapter, int level)
        {
            int key = GetBonusLevelKey(chapter, level);
            if (m_LevelUnitExps.ContainsKey(key))
            {
                return m_LevelUnitExps[key];
            }
            return 0;
        }

        /// <summary>
        /// Gives the same value as GetLevelKey, so the bonus and level tables share keys.
        /// </summary>
        public int GetBonusLevelKey(int chapter, int level)
        {
            return GetLevelKey(chapter, level);
        }

        /// <summary>
        /// Rewards only levels divisible by array[1]. The amount is array[2] plus array[3] for each
        /// full array[4] levels before this one, capped at array[5] when positive. For {0, 5, 10,
        /// 2, 10, 30} at level 25: 10 + 2 * (24 / 10) = 14. Arrays shorter than 6 give 0.
        /// </summary>
        public int GetTowerRewardNum(int[] array, int level)
        {
            int num = 0;
            if (array.Length >= 6 && level % array[1] == 0)
            {
                num = array[2];
                if (array[4] > 0)
                {
                    num += array[3] * ((level - 1) / array[4]);
                }
                if (array[5] > 0 && num > array[5])
                {
                    num = array[5];
                }
            }
            return num;
        }

        /// <summary>
        /// Uses the same formula and example as GetTowerRewardNum.
        /// </summary>
        public int GetTohnoRewardNum(int[] array, int level)
        {
            int num = 0;
            if (array.Length >= 6 && level % array[1] == 0)
            {
                num = array[2];
                if (array[4] > 0)
                {
                    num += array[3] * ((level - 1) / array[4]);
                }
                if (array[5] > 0 && num > array[5])
                {
                    num = array[5];
                }
            }
            return num;
        }

        /// <summary>
        /// Uses the same formula and example as GetTowerRewardNum.
        /// </summary>
        public int GetRaceRewardNum(int[] array, int level)
        {
            int num = 0;
            if (array.Length >= 6 && level % array[1] == 0)
            {
                num = array[2];
                if (array[4] > 0)
                {
                    num += array[3] * ((level - 1) / array[4]);
                }
                if (array[5] > 0 && num > array[5])
                {
                    num = array[5];
                }
            }
            return num;
        }

        /// <summary>
        /// 获取额外产出
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <returns>产出道具列表，道具数量</returns>
        public List<ExtItem> GetExtItems(int chapter, int level)
        {
            // Returns the cached list itself, or null when the level has no extra items.
            int key = GetLevelKey(chapter, level);
            if (m_LevelExtItems.ContainsKey(key))
            {
                return m_LevelExtItems[key];
            }

            return null;
        }

        /// <summary>
        /// 获取探索模式产出经验
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetExploreExp(int chapter, int level)
        {
            int key = GetBonusLevelKey(chapter, level);
            if (m_LevelExploreExps.ContainsKey(key))
            {
                return m_LevelExploreExps[key];
            }
            return 0;
        }


        /// <summary>
        /// 获取探索模式产出金币
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetExploreGold(int chapter, int level)
        {
            int key = GetBonusLevelKey(chapter, level);
            if (m_LevelExploreGolds.ContainsKey(key))
            {
                return m_LevelExploreGolds[key];
            }
            return 0;
        }


        /// <summary>
        /// 探索模式产出兵种经验
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetExploreUnitExp(int chapter, int level)
        {
            int key = GetBonusLevelKey(chapter, level);
            if (m_LevelExploreUnitExps.ContainsKey(key))
            {
                return m_LevelExploreUnitExps[key];
            }
            return 0;
        }

        /// <summary>
        /// 探索模式产出龙魂
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetExploreDust(int chapter, int level)
        {
            int key = GetBonusLevelKey(chapter, level);
            if (m_LevelExploreDust.ContainsKey(key))
            {
                return m_LevelExploreDust[key];
            }
            return 0;
        }

        /// <summary>
        /// 获取关卡城堡等级限制
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetLimitLevel(int chapter, int level)
        {
            // Walks m_CastleLimit in enumeration order and returns the value of the last entry
            // before the first key above the requested one. With entries seen in ascending key
            // order, limits {105: 3, 120: 5} give 0 for key 100, 3 for 110 and 5 for 130. Each
            // limit applies from its level until the next one.
            var key = GetBonusLevelKey(chapter, level);
            int value = 0;
            foreach (var pair in m_CastleLimit)
            {
                if (key < pair.Key)
                {
                    return value;
                }

                value = pair.Value;
            }

            return value;
        }

        /// <summary>
        /// 获取关卡类型
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetBattleEnemyType(int chapter, int level)
        {
            // Gives the battle type from the bonus row, or 0 when the level has none.
            int key = GetBonusLevelKey(chapter, level);
            if (m_BattleType.ContainsKey(key))
            {
                return m_BattleType[key];
            }
            return 0;
        }

        /// <summary>
        /// 构造一个章节关卡Id
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int BuildChapterLevel(int chapter, int level)
        {
            // Uses a factor of 1000, unlike GetLevelKey's 100. Chapter 3, level 12 gives 3012, and
            // GetChapterLevel(3012) gives back (3, 12) while level stays below 1000.
            return chapter * 1000 + level;
        }
        /// <summary>
        /// 物理一个章节关卡Id
        /// </summary>
        /// <param name="chapterLevel"></param>
        /// <returns></returns>
        public static (int chapter, int level) GetChapterLevel(int chapterLevel)
        {
            return (chapterLevel / 1000, chapterLevel % 1000);
        }
        public int GetLevelBoss(int chapter, int level)
        {
            // On a miss the level is loaded through GetLevel, which reparses only when the level
            // itself is not cached, so a level without bosses is not read again. The result is the
            // sum of Num over the boss details, or 0 with none.
            var key = GetLevelKey(chapter, level);
            if (!m_LevelBoss.ContainsKey(key))
            {
                GetLevel(chapter, level);
            }
            if (m_LevelBoss.ContainsKey(key))
            {
                var list = m_LevelBoss[key];
                int num = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    num += list[i].Num;
                }
                return num;
            }
            return 0;
        }

        public List<LevelDetailConfig> GetLevelBossDetails(int chapter, int level)
        {
            // Loads the same way as GetLevelBoss. Returns the cached list itself, or a new empty
            // list when the level has no boss.
            var key = GetLevelKey(chapter, level);
            if (!m_LevelBoss.ContainsKey(key))
            {
                GetLevel(chapter, level);
            }
            if (m_LevelBoss.ContainsKey(key))
            {
                return m_LevelBoss[key];
            }
            return new List<LevelDetailConfig>();
        }
    }

    #region 额外产出相关

    /// <summary>
    /// 额外产出项
    /// </summary>
    public class ExtItem
    {
        /// <summary>
        /// 产出道具ID
        /// </summary>
        public int ItemId;

        /// <summary>
        /// 产出数量
        /// </summary>
        public int Amount;

        public ExtItem(string key, object num)
        {
            // A key that is not an integer leaves ItemId at 0. The value goes through
            // Convert.ToInt32.
            int.TryParse(key, out ItemId);
            Amount = Convert.ToInt32(num);
        }
    }
    #endregion 额外产出相关
}
