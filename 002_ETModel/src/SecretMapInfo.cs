/*
 * Tracks a role's secret map progress under the data key "smap": current chapter and position, an
 * unlock-all switch, per-chapter DData records inside Datas, and chapter and unlocked-chapter flag
 * sets. Per-chapter reads go through GetChapter, which looks up the chapter's number as a string
 * key in Datas and always returns a DData.
 */
using UnityEngine;

namespace ETModel
{
    public class SecretMapInfo : IRoleObject
    {
        public override string DataKey
        {
            get { return "smap"; }
        }

        public static readonly BitFlagValue s_ChapterFlags = new BitFlagValue("0a");
        public static readonly BitFlagValue s_UnlockChapterFlags = new BitFlagValue("0b");

        public int Chapter { get { return GetInt("chapter", 0); } set { SetInt("chapter", value); } }
        public int Pos { get { return GetInt("pos", 0); } set { SetInt("pos", value); } }

        public bool UnlockAll { get { return GetBoolean("u"); } set { SetBoolean("u", value); } }

        public DData Datas { get { return GetData("datas"); } set { SetData("datas", value); } }
        public DData Archieves { get { return GetData("a"); } set { SetData("a", value); } }

        /// <summary>
        /// Chapter 3 is looked up under "3". When Datas is null or lacks that entry, a new empty
        /// DData is returned without being added to Datas, so changes made to it are not kept by
        /// this method.
        /// </summary>
        public DData GetChapter(int chapter)
        {
            DData result = null;
            var store = Datas;
            if (store != null)
            {
                result = store.QueryData(chapter.ToString());
            }

            if (result == null)
            {
                result = new DData();
            }
            return result;
        }

        public DData ChapterData
        {
            get
            {
                return GetChapter(Chapter);
            }
        }

        /// <summary>
        /// Each of these reads calls GetChapter again for the current Chapter and passes 0 as
        /// QueryInt's second argument.
        /// </summary>
        public int Map { get { return GetChapter(Chapter).QueryInt("Map", 0); } }
        public int MaxMap { get { return GetChapter(Chapter).QueryInt("MaxMap", 0); } }
        public int FinishValue { get { return GetChapter(Chapter).QueryInt("FinishValue", 0); } }

        public Vector2Int Coordinate
        {
            get
            {
                return SecretMapLvInfo.Int2Vec(Pos);
            }
        }
       
        public int GetFinishValue(int chapter)
        {
            DData d = GetChapter(chapter);
            if (d != null)
                return d.QueryInt("FinishValue", 0);
            return 0;
        }

        public SecretMapInfo(DDomain domain, DData db) : base(domain, db, true, true) { }

        public void SetUnlockChapterFlag(int chapter) { s_UnlockChapterFlags.Set(this, chapter, true); }
        public bool CheckUnlockChapterFlag(int chapter) { return s_UnlockChapterFlags.Check(this, chapter); }

        public void SetChapterFlag(int chapter) { s_ChapterFlags.Set(this, chapter, true); }
        public bool CheckChapterFlag(int chapter) { return s_ChapterFlags.Check(this, chapter); }
    }
}
