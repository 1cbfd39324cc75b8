/*
 * Loads the legion aid table for the game server and indexes row ids by their Type column in
 * AidTypeDict. OnInitialized builds that index after the base step has filled dict, and EndInit
 * publishes the category in the static Instance.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config((int)(AppType.GameServer))]
	public class LegionAidConfigCategory : ACategory<LegionAidConfig>
	{
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The dictionary is recreated on each call, so running OnInitialized again rebuilds
            // the index instead of appending duplicates.
            AidTypeDict = new Dictionary<int, List<int>>();

            dict.Foreach((key,value) =>
            {
                // Groups ids by Type. For rows with ids 1, 2, 3 and types 5, 5, 7 the result is
                // {5: [1, 2], 7: [3]}, and each list follows dict's enumeration order.
                if (AidTypeDict.TryGetValue(value.Type, out List<int> items))
                {
                    items.Add(value.Id);
                }
                else
                {
                    items = new List<int>();
                    items.Add(value.Id);
                    AidTypeDict.Add(value.Type, items);
                }
            });
        }

        /// <summary>
        /// Null until OnInitialized has run.
        /// </summary>
        public Dictionary<int, List<int>> AidTypeDict;

        public static LegionAidConfigCategory Instance;

        public override System.Type ConfigType
        {
            get
            {
                return typeof(LegionAidConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Legion/LegionAidConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
	}
}
