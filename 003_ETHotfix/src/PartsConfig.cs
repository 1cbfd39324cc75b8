/*
 * Loads config rows of one type on demand from a data file and caches them by id. Init sets the
 * key and directory, and adds an optional channel suffix taken from the first key returned by
 * ConfigComponent's channel callback. On a cache miss, Get reads the whole file, stores every row
 * by its Id and then returns the requested one. If the file cannot be found, the instance disables
 * itself and later Get calls return default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ETHotfix
{
    public class PartsConfig
    {
        protected int GroupNum;

        protected string Head;
        protected string ChannelRail;
        protected string DirectoryName;
        protected string Key;

        protected Dictionary<int, ETModel.IConfig> m_Configs;
        protected List<int> m_IdList;

        private bool m_IsDisable;
        public PartsConfig()
        {
            m_Configs = new Dictionary<int, ETModel.IConfig>();
            m_IdList = null;
            m_IsDisable = false;
            Head = "AutoParts";
            ChannelRail = string.Empty;
        }

        /// <summary>
        /// Must run before Get, since FillConfigs builds its path from Key, DirectoryName and Head.
        /// For a channel key C, Head becomes AutoPartsC and ChannelRail becomes CX.
        /// </summary>
        public void Init(string key, string directoryName, int groupNum=200)
        {
            Key = key;
            DirectoryName = directoryName;
            GroupNum = groupNum;

            string channelRail = Path.GetFileName(DirectoryName);
            var groups = ETModel.SingleComponent<ETModel.ConfigComponent>.Instance.GetChannelConfig?.Invoke(channelRail);
            if (groups != null && groups.Keys.Count > 0)
            {
                ChannelRail = groups.Keys.First();
                Head += ChannelRail;
                if (!string.IsNullOrEmpty(ChannelRail))
                {
                    ChannelRail += "X";
                }
            }
        }

        /// <summary>
        /// An id that is still absent after loading returns default, and every later request for it
        /// reads the file again. The as cast returns null if the stored row is of another type.
        /// </summary>
        public T Get<T>(int configId) where T : ETModel.IConfig, new()
        {
            if (m_IsDisable)
            {
                return default(T);
            }
            if (!m_Configs.ContainsKey(configId))
            {
                FillConfigs<T>(Key, configId);
            }

            if (m_Configs.TryGetValue(configId, out var config))
            {
                return config as T;
            }
            return default(T);
        }

        private void FillConfigs<T>(string key, int configId) where T : ETModel.IConfig, new()
        {
            try
            {
                key += this.ChannelRail;
                // Gives Head/key without a directory, or Head/DirectoryName/key with one; key
                // already carries the ChannelRail suffix.
                string path = string.IsNullOrEmpty(this.DirectoryName) ? $"{Head}/{key}" : $"{Head}/{DirectoryName}/{key}";
                var infoData = ETModel.ConfigHelper.GetDatas(path, ".bytes");
                if (infoData == null)
                {
                    // A missing file disables this instance for good, so no later Get tries to
                    // read it.
                    m_IsDisable = true;
                    return;
                }

                for (int i = 0; i < infoData.Length; i++)
                {
                    var data = infoData[i];

                    var config = GenConfig<T>(data);
                    // Rows that share an Id overwrite earlier ones.
                    m_Configs[config.Id] = config;
                }
            }
            catch (Exception e)
            {
                // An exception is logged, and rows stored before it remain in the cache.
                ETModel.Log.Error($"读取配置错误：[{key}]\n{e}");
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change how one data entry becomes a config; by default this
        /// builds a new T and imports the entry into it.
        /// </summary>
        protected virtual T GenConfig<T>(ETModel.DData data) where T : ETModel.IConfig, new()
        {
            T config = new T();
            config.Import(data);
            return config;
        }
    }
}
