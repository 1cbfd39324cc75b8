/*
 * Loads one config table into a dictionary of row objects keyed by Id and answers lookups from it.
 * BeginInit builds a fresh dictionary and reads any channel files named by ConfigComponent's
 * channel lookup, then the base file. InitConfig turns each row into a T, attaches this category
 * to it and tracks the highest Id in MaxId. Initialize runs OnInitialized once, and runs it again
 * only after Reload clears IsInit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ETModel
{

    public abstract class ACategory : Object
    {
        public abstract int MaxId { get; protected set; }
        public abstract bool IsInit { get; protected set; }
        public abstract Type ConfigType { get; }
        public abstract IConfig GetOne();
        public abstract IConfig[] GetAll();
        public abstract IConfig TryGet(int type);
        public abstract string ConfigFile { get; }
        public abstract int Initialize();
        public abstract void Reload();
        public abstract void Validate();
    }

    public abstract class ACategory<T> : ACategory where T : IConfig, new()
    {
        /// <summary>
        /// Replaced on every BeginInit, so Keys and Values views taken earlier keep showing the old
        /// table.
        /// </summary>
        protected Dictionary<int, T> dict;

        public override string ConfigFile
        {
            get
            {
                return typeof(T).Name;
            }
        }

        public ICollection<int> Keys
        {
            get
            {
                return dict.Keys;
            }
        }

        public ICollection<T> Values
        {
            get
            {
                return dict.Values;
            }
        }

        /// <summary>
        /// Rows are never overwritten, so load order decides which row keeps an Id: a channel file
        /// read earlier wins over later channels and over the base file. Example: channels A and BX
        /// load A, then BX, then return because BX ends with X, so the base file is never read.
        /// </summary>
        public override void BeginInit()
        {
            // 每个category清空一下bytes
            this.dict = new Dictionary<int, T>();
            
            string configFilePath = ConfigFile;
            string fileName = Path.GetFileName(configFilePath);
            // With no delegate set, or a null result, only the base file loads.
            var data1 = SingleComponent<ConfigComponent>.Instance.GetChannelConfig?.Invoke(fileName);
            bool existChannel = false;
            if (data1 != null)
            {
                foreach (var key in data1.Keys)
                {
                    string channel = data1.QueryString(key, null);
                    if (string.IsNullOrEmpty(channel)) continue;
                    bool needBreak = channel.EndsWith("X", StringComparison.Ordinal);
                    InitConfig(channel, configFilePath, true);
                    if(needBreak)
                    {
                        //这时要跳过下方的加载
                        return;
                    }
                    existChannel = true;
                }
            }
            InitConfig(configFilePath, configFilePath, existChannel);
        }
        /// <summary>
        /// A missing file only logs a warning, and the table stays as loaded so far, which may be
        /// empty.
        /// </summary>
        void InitConfig(string finalName, string name, bool existChannel)
        {
            var datas = ConfigHelper.GetDatas(finalName, ".bytes");
            if (datas == null)
            {
                Log.Warning("config data(" + name + ") is null of " + typeof(T).Name);
                return;
            }
            foreach (DData data in datas)
            {
                try
                {
                    int id = data.QueryInt("Id");
                    if (this.dict.ContainsKey(id))
                    {
                        // 全量表已存在，不需要增量表
                        continue;
                    }
                    // Rows are built from ConfigType, so a subclass that overrides it gets rows of
                    // that type; the as cast gives null for a type that is not a T.
                    T config = Activator.CreateInstance(ConfigType) as T;
                    // The category is attached before Build, since Build runs Initialize at once
                    // when IConfig.s_Lazy is false, and row code may reach its category then.
                    config.SetACategory(this);
                    config.Build(data);
                    this.dict.Add(config.Id, config);
                    if (config.Id > this.MaxId)
                    {
                        this.MaxId = config.Id;
                    }
                }
                catch (Exception ex)
                {
                    // Aborts the whole load, naming the table type, the file and the row text.
                    throw new Exception($"parse config fail: {typeof(T).Name}-{finalName}, {data}", ex);
                }
            }
        }

        public override int MaxId { get; protected set; }

        public override bool IsInit { get; protected set; } = false;

        public override Type ConfigType
        {
            get
            {
                return typeof(T);
            }
        }

        /// <summary>
        /// Returns 0 in every path; later calls do nothing until Reload clears IsInit.
        /// </summary>
        public override int Initialize()
        {
            if (this.IsInit)
            {
                return 0;
            }
            int error = 0;
            this.IsInit = true;
            OnInitialized();
            return error;
        }

        protected virtual void OnInitialized()
        {
        }

        public override void Validate()
        {

        }

        public override void EndInit()
        {

        }


        public int Count
        {
            get
            {
                return this.dict.Count;
            }
        }

        public T Get(int type)
        {
            T t;
            if (!this.dict.TryGetValue(type, out t))
            {
                return null;
            }
            return t;
        }

        public bool Contains(int type)
        {
            return this.dict.ContainsKey(type);
        }

        public T GetMax()
        {
            T t;
            if (!this.dict.TryGetValue(this.MaxId, out t))
            {
                return null;
            }
            return t;
        }

        public int[] GetKeys()
        {
            return this.dict.Keys.ToArray();
        }

        public T[] GetValues()
        {
            return this.dict.Values.ToArray();
        }

        public override IConfig TryGet(int type)
        {
            T t;
            if (!this.dict.TryGetValue(type, out t))
            {
                return null;
            }
            return t as IConfig;
        }

        public override IConfig[] GetAll()
        {
            var res = dict.Values.ToArray();
            return res;
        }

        /// <summary>
        /// Throws InvalidOperationException on an empty table.
        /// </summary>
        public override IConfig GetOne()
        {
            return dict.Values.First();
        }

        /// <summary>
        /// Clears IsInit but does not call Initialize, so OnInitialized reruns only if the caller
        /// calls Initialize afterwards. MaxId restarts at 0, so a table with no positive Id keeps
        /// MaxId at 0.
        /// </summary>
        public override void Reload()
        {
            this.IsInit = false;
            this.MaxId = 0;
            BeginInit();
            EndInit();
        }
    }
}
