namespace ETModel
{
    /// <summary>
    /// Reads config files through ServerResources, so a name such as "Cluster/Settings" is looked
    /// up in ../Config.local, then ../Config, then ../Config/Config.zip. A missing file gives null.
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// Which server roles load a table; combined with Op in a [Config] attribute.
        /// </summary>
        public enum Router
        {
            AllServer = (int)AppType.AllServer,
            UniqueServer = (int)AppType.GameServer,
        }

        /// <summary>
        /// How a client reaches a table; no server role.
        /// </summary>
        public enum Op
        {
            Get = 0,
        }

        /// <summary>
        /// The key under which a ".bytes" table file holds its rows, in file order.
        /// </summary>
        public const string DatasKey = "datas";

        public static bool ExistText(string name, string extension = ".txt")
        {
            return ServerResources.I.ExistsFile(name + extension);
        }

        public static string GetText(string name, string extension = ".txt")
        {
            string path = name + extension;
            if (!ServerResources.I.ExistsFile(path))
            {
                return null;
            }
            return ServerResources.I.ReadAllText(path);
        }

        /// <summary>
        /// A table file is one DData in proto bytes (DData.ToProtoBytes) whose "datas" array holds
        /// the rows.
        /// </summary>
        public static DData[] GetDatas(string name, string extension)
        {
            string path = name + extension;
            if (!ServerResources.I.ExistsFile(path))
            {
                return null;
            }
            return DData.FromProtoBytes(ServerResources.I.ReadAllBytes(path)).QueryDataArray(DatasKey);
        }

        /// <summary>
        /// Reads a ".json" file holding an array of objects, one row each.
        /// </summary>
        public static DData[] GetJsonDatas(string name)
        {
            string text = GetText(name, ".json");
            if (text == null)
            {
                return null;
            }
            return Serializer.JsonText.ToArray<DData>(text);
        }
    }
}
