/*
 * Indexes the training-camp harvest rows in two levels, first by TrainId and then by ChlidId, so
 * one row can be found from that pair. The category is marked for Preload and Server loading, and
 * it is published through Instance once EndInit runs.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(PreLoadType.Preload | PreLoadType.Server)]
    public class CastleTrainCampHarvestConfigCategory : ACategory<CastleTrainCampHarvestConfig>
    {
        private Dictionary<int, Dictionary<int, CastleTrainCampHarvestConfig>> m_Groups;

        public static CastleTrainCampHarvestConfigCategory Instance;

        /// <summary>
        /// The nested map is rebuilt from scratch on every initialization, and an inner dictionary
        /// is made the first time a TrainId is seen.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, Dictionary<int, CastleTrainCampHarvestConfig>>();

            foreach (var config in dict.Values)
            {
                if (!m_Groups.TryGetValue(config.TrainId, out var group))
                {
                    m_Groups.Add(config.TrainId, new Dictionary<int, CastleTrainCampHarvestConfig>());
                }
                // Dictionary.Add throws an ArgumentException if a ChlidId repeats within the same
                // TrainId, so each pair must be unique for loading to finish.
                m_Groups[config.TrainId].Add(config.ChlidId, config);
            }
        }

        /// <summary>
        /// The service argument is used as the TrainId key. The method returns null when either the
        /// TrainId or the childId is missing.
        /// </summary>
        public CastleTrainCampHarvestConfig GetConfig(int service, int childId)
        {
            if (m_Groups.TryGetValue(service, out var child))
            {
                if (child.TryGetValue(childId, out var config))
                {
                    return config;
                }

                return null;
            }
            return null;
        }

        public override Type ConfigType { get { return typeof(CastleTrainCampHarvestConfig); } }

        public override string ConfigFile { get { return "CastleTrainCampHarvestConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
