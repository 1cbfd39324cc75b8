/*
 * Loads the chapter table and keeps its ids in a list, in the order the underlying dictionary
 * enumerates them. It uses that order to find how far a player has unlocked. EndInit publishes the
 * category through the static Instance, which TohnoConfig.CheckStar depends on.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class TohnoConfigCategory : ACategory<TohnoConfig>
    {
        /// <summary>
        /// Filled once in OnInitialized from each loaded row's Id.
        /// </summary>
        private List<int> m_IdList;
        public static TohnoConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            this.m_IdList = new List<int>();
            DictionaryExtend.Foreach(this.dict, delegate (int key, TohnoConfig value)
            {
                this.m_IdList.Add(value.Id);
            });
        }
        /// <summary>
        /// Returns the cached list itself, not a copy. Adding or removing entries changes what
        /// GetTohnoNewChapter walks.
        /// </summary>
        public List<int> GetAllChapter()
        {
            return this.m_IdList;
        }

        /// <summary>
        /// An unknown chapter gives false. Otherwise the level test runs first, and CheckStar runs
        /// only once the level requirement holds.
        /// </summary>
        public bool IsUnlock(Player player, int newChapter)
        {
            var config = Get(newChapter);
            if (config == null)
                return false;
            if (!config.CheckTotalPassLevel(player.TotalPassLevel))
                return false;
            return config.CheckStar(player);
        }
        /// <summary>
        /// Walks the chapters in list order and stops at the first locked one, returning the last
        /// unlocked id. For example, ids 1, 2, 3 with chapter 3 locked give 2. If the first chapter
        /// is locked or the list is empty, the result stays 1.
        /// </summary>
        public int GetTohnoNewChapter(Player player)
        {
            var chapter = 1;
            for (var i = 0; i < this.m_IdList.Count; i++)
            {
                if (!IsUnlock(player, this.m_IdList[i]))
                {
                    break;
                }
                chapter = this.m_IdList[i];
            }
            return chapter;
        }
        public override Type ConfigType
        {
            get
            {
                return typeof(TohnoConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "TohnoConfig";
            }
        }
        public override void EndInit()
        {
            base.EndInit();
            // Instance is assigned only after base.EndInit returns. Until then it stays null for
            // CheckStar and any other static caller.
            Instance = this;
        }
    }
}
