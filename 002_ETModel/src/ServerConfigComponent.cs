/*
 * Loads and serves the cluster configuration: zone settings, Redis instances, server configs per
 * app type and the play-service grouping. The awake and load systems both call Load, which
 * rebuilds every table from scratch. Reload wraps Load with event logging and raises a
 * ReloadCluster event after it. Lookups come in two kinds: GetConfig throws when it finds no
 * match, while Get and both GetRedis overloads return null.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	[ObjectSystem]
	public class ServerConfigAwakeSystem : AwakeSystem<ServerConfigComponent>
	{
		public override void Awake(ServerConfigComponent self)
		{
			self.Awake();
		}
	}	
    
	[ObjectSystem]
	public class ServerConfigLoadSystem : LoadSystem<ServerConfigComponent>
	{
		public override void Load(ServerConfigComponent self)
		{
			self.Load();
		}
	}

	/// <summary>
	/// 服务器配置
	/// </summary>
	public class ServerConfigComponent : SingleComponent<ServerConfigComponent>
	{
		private Dictionary<AppType, AServerConfigCategory> m_Categories;
		private Dictionary<int, AServerConfig> m_Configs;
		private Dictionary<int, RedisConfig> m_AllRedis;
		private Dictionary<string, RedisConfig> m_DefaultRedis;
		private PlayServiceCategory m_ServiceCategory; //服务分组

		public PlayServiceCategory Services
		{
			get { return m_ServiceCategory; }
		}

        /// <summary>
        /// 唤醒
        /// </summary>
        public void Awake()
		{
			Load();
		}

		/// <summary>
		/// 重载
		/// </summary>
		public void Reload()
		{
			Log.Event("AppCluster*Start");
			Load();
			// Raised after Load, so handlers see the new tables.
			Game.EventSystem.Run("ReloadCluster");
			Log.Event("AppCluster*Finish");
		}

		/// <summary>
		/// 加载
		/// </summary>
		public void Load()
		{
			LoadZoneConfig();
			LoadRedisConfig();
			m_Categories = new Dictionary<AppType, AServerConfigCategory>();
			int count = 0;
			// Creates one instance of every AServerConfigCategory subclass; if two subclasses
			// report the same AppType, the Add below throws.
			foreach (var type in Game.EventSystem.GetSubclass(typeof(AServerConfigCategory)))
			{
				AServerConfigCategory category = Activator.CreateInstance(type) as AServerConfigCategory;
				category.Initialize();
				count += category.Count;
				m_Categories.Add(category.AppType, category);
			}
			// The summed category counts size this table. Each category is bound before its
			// configs are added, and an AppId used twice, even across categories, makes Add throw.
			m_Configs = new Dictionary<int, AServerConfig>(count);
			foreach (var category in m_Categories)
			{
				category.Value.Bind();
				foreach (var config in category.Value.Values)
				{
					m_Configs.Add(config.AppId, config);
				}
			}
			LoadServiceConfig();

			//更新APP配置
			if (App.Config != null)
			{
				// Replaces App.Config with the freshly loaded entry that has the same AppId; this
				// is null if that id is no longer configured.
				App.Config = this.Get(App.Config.AppId);
			}
		}

		/// <summary>
		/// 更新Redis实例
		/// </summary>
		private void LoadRedisConfig()
		{
            var datas = ConfigHelper.GetJsonDatas("Cluster/RedisConfig");
            m_AllRedis = new Dictionary<int, RedisConfig>(datas.Length);
            m_DefaultRedis = new Dictionary<string, RedisConfig>();
			foreach (var data in datas)
			{
				var redis = new RedisConfig
				{
					Type = data.QueryString("type"),
					Host = data.QueryString("host"),
					Port = data.QueryInt("port"),
					Password = data.QueryString("password"),
					DbNo = data.QueryInt("dbNo"),
					PoolSize = data.QueryInt("poolSize"),
				};
				// Ids are read from the Id key and must be unique, or Add throws.
				m_AllRedis.Add(data.QueryInt("Id"), redis);
				// The first entry of each type becomes that type's default for GetRedis(string).
				if (!m_DefaultRedis.ContainsKey(redis.Type))
				{
					m_DefaultRedis[redis.Type] = redis;
				}
            }
		}

		/// <summary>
		/// 读取大区配置
		/// </summary>
		private void LoadZoneConfig()
		{
			//直接初始化，不要写有歧义的代码
			ZoneConfigCategory.Instance.Initialize();
		}

		/// <summary>
		/// 读取服务器配置
		/// </summary>
		private void LoadServiceConfig()
		{
			var json = ConfigHelper.GetJsonDatas("Cluster/PlayServiceConfig");
			m_ServiceCategory = new PlayServiceCategory(json);
		}

		public RedisConfig GetRedis(string type)
		{
			return m_DefaultRedis.TryGetValue(type, out RedisConfig config) ? config : null;
		}
		public RedisConfig GetRedis(int id)
		{
			return m_AllRedis.TryGetValue(id, out RedisConfig config) ? config : null;
		}

		/// <summary>
		/// 获取指定服务器配置
		/// </summary>
		/// <param name="appType"></param>
		/// <param name="appId"></param>
		/// <returns></returns>
		public AServerConfig GetConfig(AppType appType, int appId)
		{
			// Any type that AppTypeHelper.Is matches to GameServer is looked up in the GameServer
			// category.
			if (AppTypeHelper.Is(appType, AppType.GameServer))
			{
				appType = AppType.GameServer;
			}
			if (!m_Categories.TryGetValue(appType, out AServerConfigCategory category))
			{
				throw new ArgumentException($"Can't find server config of {appType}");
			}
			return category.Get(appId) ?? throw new ArgumentException($"Can't find {appType} config of {appId}");
		}
		public AServerConfig Get(int appId)
		{
			return m_Configs.TryGetValue(appId, out AServerConfig config) ? config : null;
		}

		/// <summary>
		/// 验证
		/// </summary>
		public void Validate()
		{
			// Zone settings are checked first, then each server config.
			ZoneConfigCategory.Instance.Validate();
			foreach (var kv in m_Configs)
			{
				kv.Value.Validate();
			}
		}
	}
}
