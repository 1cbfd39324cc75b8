/*
 * Holds one behaviour record whose Content text is parsed into a DData when exported; only Type 1
 * counts as a skill, and the lists and maps record referenced resources, units and per-skin
 * variants.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Serializable]
    public class BehaveInfo
    {
        public string Content;
        public int Type = 1;
        public List<string> ExtBehaveIds = new List<string>();
        public List<string> ExtBehaveIdExs = new List<string>();
        public List<string> RefResource = new List<string>();
        public Dictionary<string, List<string>> RefSkinResource = new Dictionary<string, List<string>>();
        public List<int> RefUnit = new List<int>();
        public Dictionary<int, Dictionary<string, string>> RefSkinUnit = new Dictionary<int, Dictionary<string, string>>();

        private bool IsSkill => Type == 1;

        /// <summary>
        /// Returns null for non-skill types; otherwise it stamps behaveId as BehaviorId and, if
        /// MainId is positive while Icon is 0, copies MainId into Icon (MainId 5, Icon 0 gives Icon
        /// 5).
        /// </summary>
        public DData ExportSkill(string behaveId)
        {
            if (!IsSkill)
            {
                return null;
            }
            DData data = new DData(Content);
            data.SetString("BehaviorId", behaveId);
            int no = data.QueryInt("MainId", 0);
            if (no > 0 && data.QueryInt("Icon", 0) == 0)
            {
                data.SetInt("Icon", no);
            }
            return data;
        }
    }
}
