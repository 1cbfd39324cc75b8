using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Holds every loaded [Config] category; the hotfix's ConfigComponentHelper fills it on awake
    /// and on reload.
    /// </summary>
    public class ConfigComponent: SingleComponent<ConfigComponent>
    {
        public Dictionary<Type, ACategory> AllConfig = new Dictionary<Type, ACategory>();

        public Dictionary<string, ACategory> Name2Config = new Dictionary<string, ACategory>();

        /// <summary>
        /// Table name to its channel overlays: each value names one channel file, tried in order.
        /// </summary>
        public DData ChannelDict = new DData();

        /// <summary>
        /// Looks up the channel overlays of a table by file name; null when there are none.
        /// </summary>
        public Func<string, DData> GetChannelConfig;
    }
}
