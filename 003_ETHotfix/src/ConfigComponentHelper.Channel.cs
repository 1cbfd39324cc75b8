using ETModel;

namespace ETHotfix
{
    public static partial class ConfigComponentHelper
    {
        /// <summary>
        /// Channel overlays are read only when a channel rail is configured: Other/ConfigChannel.txt
        /// maps a table's file name to its overlay files, e.g. {"ItemConfig": {"cn": "Channel/ItemConfigcn"}}.
        /// </summary>
        private static void LoadChannel(this ConfigComponent self)
        {
            self.ChannelDict = new DData();
            self.GetChannelConfig = self._GetChannelConfig;
            if (ConfigChannelType.s_Rails.Count <= 1)
            {
                return;
            }
            self.ChannelDict.ImportJson(ConfigHelper.GetText("Other/ConfigChannel", ".txt"));
        }

        /// <summary>
        /// Looks a category up by its row type's name, as GetCategory(name) does; null when no
        /// table has that name or it is of another category type.
        /// </summary>
        public static T GetCategory<T>(this ConfigComponent self, string name) where T : ACategory
        {
            return self.GetCategory(name) as T;
        }
    }
}
