/*
 * Indexes enabled story rows by chapter and level, so callers can ask whether a level has stories
 * and which story ids play at battle start or end. OnInitialized fills three structures together:
 * the chapter list, the level list per chapter, and the per-level DData entries. IsHaveStory reads
 * the first two. GetStory, GetStoryId, GetBattleStartStory and GetBattleEndStory index the third
 * directly, so callers should check IsHaveStory first. Instance is assigned in EndInit.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class StoryConfigCategory : ACategory<StoryConfig>
    {
        /// <summary>
        /// Holds each distinct chapter once, in the order the rows were visited.
        /// </summary>
        private List<int> m_StoryChapterList;
        /// <summary>
        /// Maps chapter to levels with one entry per enabled row, so a level with two stories
        /// appears twice.
        /// </summary>
        private Dictionary<int, List<int>> m_StoryLevelDict;
        /// <summary>
        /// Maps chapter to level to one DData per row, each holding IsBattleStart, IsBattleEnd and
        /// StoryId.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<DData>>> m_StoryDict;

        public static StoryConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_StoryChapterList = new List<int>();
            m_StoryLevelDict = new Dictionary<int, List<int>>();
            m_StoryDict = new Dictionary<int, Dictionary<int, List<DData>>>();
            dict.Foreach((key, value) =>
            {
                // A disabled row leaves all three indexes untouched.
                if (value.Disable)
                {
                    return false;
                }
                //关卡列表新增章节
                if (!m_StoryChapterList.Contains(value.Chapter))
                {
                    m_StoryChapterList.Add(value.Chapter);
                }

                //关卡列表新增关卡
                if (!m_StoryLevelDict.ContainsKey(value.Chapter))
                {
                    List<int> levlist = new List<int>();
                    levlist.Add(value.Level);
                    m_StoryLevelDict.Add(value.Chapter, levlist);
                }
                else if (m_StoryLevelDict.ContainsKey(value.Chapter))
                {
                    m_StoryLevelDict[value.Chapter].Add(value.Level);
                }

                //剧情列表新增剧情
                if (!m_StoryDict.ContainsKey(value.Chapter))
                {
                    // For the first row of a chapter, this builds the level map with this row's
                    // entry as its only content.
                    Dictionary<int, List<DData>> levDict = new Dictionary<int, List<DData>>();
                    List<DData> storydatalist = new List<DData>();
                    DData data = new DData();
                    data.Add("IsBattleStart", value.IsBattleStart);
                    data.Add("IsBattleEnd", value.IsBattleEnd);
                    data.Add("StoryId", value.StoryId);
                    storydatalist.Add(data);
                    levDict.Add(value.Level, storydatalist);
                    m_StoryDict.Add(value.Chapter, levDict);
                }
                else if (m_StoryDict.ContainsKey(value.Chapter))
                {
                    // For later rows of a known chapter, this creates the level list if needed and
                    // appends, so entries keep visit order.
                    if (!m_StoryDict[value.Chapter].ContainsKey(value.Level))
                    {
                        m_StoryDict[value.Chapter].Add(value.Level, new List<DData>());
                    }
                    DData dData = new DData();
                    dData.Add("IsBattleStart", value.IsBattleStart);
                    dData.Add("IsBattleEnd", value.IsBattleEnd);
                    dData.Add("StoryId", value.StoryId);
                    m_StoryDict[value.Chapter][value.Level].Add(dData);
                }
                return true;
            });
        }

        /// <summary>
        /// 判断关卡是否有剧情
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public bool IsHaveStory(int chapter, int level)
        {
            // m_StoryLevelDict gains a chapter whenever m_StoryChapterList does, so the lookup
            // below has its key once this check passes.
            if (!m_StoryChapterList.Contains(chapter))
            {
                return false;
            }
            if (m_StoryLevelDict[chapter].Contains(level))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取该章节的剧情列表
        /// </summary>
        /// <param name="chapter"></param>
        /// <returns></returns>
        public List<DData> GetStory(int chapter, int level)
        {
            // Throws KeyNotFoundException if the chapter or level has no enabled story; the list
            // returned is the stored one.
            return m_StoryDict[chapter][level];
        }
        /// <summary>
        /// 获取该章节的剧情Id列表
        /// </summary>
        /// <param name="chapter"></param>
        /// <returns></returns>
        public List<string> GetStoryId(int chapter, int level)
        {
            List<DData> temlist = m_StoryDict[chapter][level];
            List<string> idlist = new List<string>();
            for (int i = 0; i < temlist.Count; i++)
            {
                // For example, a level whose rows are A (IsBattleStart) then B (IsBattleEnd) gives
                // [A, B].
                idlist.Add(temlist[i]["StoryId"].ToString());
            }
            return idlist;
        }
        /// <summary>
        /// 获取该章节的战斗开始剧情Id,没有则空
        /// </summary>
        /// <param name="chapter"></param>
        /// <returns></returns>
        public string GetBattleStartStory(int chapter, int level)
        {
            List<DData> temlist = m_StoryDict[chapter][level];
            for (int i = 0; i < temlist.Count; i++)
            {
                // Returns the first flagged entry, which for the rows above is A, or null when no
                // entry is flagged.
                if ((bool)temlist[i]["IsBattleStart"])
                {
                    return temlist[i]["StoryId"].ToString();
                }
            }
            return null;
        }
        /// <summary>
        /// Mirrors GetBattleStartStory for IsBattleEnd: it returns the first flagged entry's
        /// StoryId or null, and it throws the same way when the chapter or level is missing.
        /// </summary>
        public string GetBattleEndStory(int chapter, int level)
        {
            List<DData> temlist = m_StoryDict[chapter][level];
            for (int i = 0; i < temlist.Count; i++)
            {
                if ((bool)temlist[i]["IsBattleEnd"])
                {
                    return temlist[i]["StoryId"].ToString();
                }
            }
            return null;
        }
        public override Type ConfigType
        {
            get { return typeof(StoryConfig); }
        }
        public override string ConfigFile
        {
            get { return "StoryConfig"; }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
