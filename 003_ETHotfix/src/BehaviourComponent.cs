/*
 * Loads behaviour tree data from JSON on awake and hands it out by tree id, as cached objects,
 * deep copies, runtime trees or cached skill configs. Awake first reads the channel map, then
 * collects the types the JSON may name and installs them through KnownTypesBinder, and only then
 * deserializes: channel-specific files first, then the plain Other/NPBehave folder.
 * CreateRuntimeTree always works on a deep copy, while GetBehaveData returns the cached object
 * unless a copy is asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPBehave;
using ETModel;
using Newtonsoft.Json;
using ObjectCloner.Extensions;
using Newtonsoft.Json.Serialization;

namespace ETHotfix
{
	[ObjectSystem]
	public class BehaviourComponentAwakeSystem : AwakeSystem<BehaviourComponent>
	{
		public override void Awake(BehaviourComponent self)
		{
			self.Awake();
		}
	}

	/// <summary>
	/// Resolves type names in the JSON only against the given list, comparing full type names and
	/// ignoring the assembly name, so a name outside the list resolves to no type.
	/// </summary>
	public class KnownTypesBinder : ISerializationBinder
	{
		private readonly IList<Type> m_KnownTypes;

		public KnownTypesBinder(IList<Type> knownTypes)
		{
			m_KnownTypes = knownTypes;
		}

		public Type BindToType(string assemblyName, string typeName)
		{
			// SingleOrDefault gives null for an unknown name and throws if two listed types share
			// the same full name.
			return m_KnownTypes.SingleOrDefault(t => t.UnderlyingSystemType.ToString() == typeName);
		}

		public void BindToName(Type serializedType, out string assemblyName, out string typeName)
		{
			// Assembly names are left out of written JSON, which matches BindToType ignoring them
			// when reading.
			assemblyName = null;
			typeName = serializedType.UnderlyingSystemType.ToString();
		}

	}
	/// <summary>
	/// 管理战斗中使用的行为树数据
	/// </summary>
	[HideInHierarchy()]
	public class BehaviourComponent : SingleComponent<BehaviourComponent>
	{
		#region 字段
		/// <summary>
		/// 行为树数据字典
		/// 行为树数据的Node类型布局层面可能会被修改，Node数据的赋值不会
		/// 包含状态数据和决策数据
		/// </summary>
		private Dictionary<string, NPBehaveData> m_DataDict;
		/// <summary>
		/// 技能配置字典
		/// </summary>
		private Dictionary<string, UnitSkillConfig> m_SkillDict;
		/// <summary>
		/// 存储行为树数据中用到的类
		/// </summary>
		private List<Type> m_KnownTypes;
		/// <summary>
		/// Maps a tree key to a channel suffix; the tree is then read from
		/// Other/NPBehave{suffix}/{key}.json, e.g. suffix A and key 101 give Other/NPBehaveA/101.
		/// </summary>
		private DData m_ChannelDict = new DData();
		/// <summary>
		/// 存储反序列化行为树数据时的配置
		/// </summary>
		private JsonSerializerSettings jsonSerializerSettings;
		#endregion

		#region 实现自IComponent
		/// <summary>
		/// 初始化组件
		/// </summary>
		public void Awake()
		{
			LoadChannel();
			m_KnownTypes = new List<Type>();
			// The binder keeps a reference to m_KnownTypes, so the types added to that list below
			// are seen by these settings even though it is still empty here.
			jsonSerializerSettings = new JsonSerializerSettings
			{
				TypeNameHandling = TypeNameHandling.Auto,
				Formatting = Formatting.None,
				TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
				NullValueHandling = NullValueHandling.Ignore,
				SerializationBinder = new KnownTypesBinder(m_KnownTypes)
			};
			SharedValueHelper.RegisterSharedValueHandle(new AdditionalSharedValueHandle());
			m_DataDict = new Dictionary<string, NPBehaveData>();
			m_SkillDict = new Dictionary<string, UnitSkillConfig>();
			// Only the assembly containing BehaveInfo is scanned; non-abstract subclasses of the
			// three base types are added, and the else-if chain adds each type at most once.
			var types = typeof(BehaveInfo).Assembly.GetTypes();
			//存储行为树数据序列化反序列化时要用到的类
			m_KnownTypes.Add(typeof(BehaveInfo));
			foreach (var t in types)
			{
				if (t.IsSubclassOf(typeof(ASharedValue)) && !t.IsAbstract)
				{
					m_KnownTypes.Add(t);
				}
				else if (t.IsSubclassOf(typeof(ANPNodeDataBase)) && !t.IsAbstract)
				{
					m_KnownTypes.Add(t);
				}
				else if (t.IsSubclassOf(typeof(ANPActionData)) && !t.IsAbstract)
				{
					m_KnownTypes.Add(t);
				}
			}
			// 主渠道行为树的channel中获取(行为树json文本)
			if (m_ChannelDict != null && m_ChannelDict.Count > 0)
			{
				// Channel trees are loaded before the default folder, so a channel file wins over
				// a default file with the same key.
				foreach (var key in m_ChannelDict.Keys)
				{
					// 已存在该行为树则不导入
					if (m_DataDict.ContainsKey(key))
						continue;
					var value = m_ChannelDict.QueryString(key);
					var text = ConfigHelper.GetText($"Other/NPBehave{value}/{key}", ".json");
					var data = JsonConvert.DeserializeObject<NPBehaveData>(text, jsonSerializerSettings);
					m_DataDict.Add(key, data);				
				}
			}
			//没写渠道的存放在Other/NPBehave/文件夹中(行为树json文本)
			foreach (var entry in ServerResources.I.GetFileEntries("Other/NPBehave", "*.json"))
			{
				// The file name without extension is the tree id, and ids already loaded from a
				// channel are skipped.
				var key = Path.GetFileNameWithoutExtension(entry.Name);
				if (m_DataDict.ContainsKey(key))
					continue;
				var data = JsonConvert.DeserializeObject<NPBehaveData>(entry.ReadAllText(), jsonSerializerSettings);
				m_DataDict.Add(key, data);
			}
		}

		protected override void OnDisposed()
		{
			m_DataDict = null;
			m_SkillDict = null;
            base.OnDisposed();
		}
		#endregion

		#region 渠道
		/// <summary>
		/// 加载渠道
		/// 使用的是自定义的文本转字典
		/// 该字典存储的是渠道和该渠道存放行为树文本的文件夹的关系
		/// </summary>
		private void LoadChannel()
		{
			// When there is at most one rail, the channel map stays empty and Awake skips channel
			// loading.
			m_ChannelDict = new DData();
			// 没有渠道文本配置情况
			if (ConfigChannelType.s_Rails.Count <= 1)
				return;
			var data = ConfigHelper.GetText("Other/BehaviourChannel", ".txt");
			m_ChannelDict.ImportJson(data);
		}

		private string GetChannelConfig(string key)
		{
			// Returns null whenever channels are off or the map is empty, otherwise whatever the
			// map holds for the key.
			if (ConfigChannelType.s_Rails.Count <= 1 || m_ChannelDict.Count <= 0)
				return null;
			return m_ChannelDict.QueryString(key);
		}
		#endregion

		/// <summary>
		/// 通过ID获取行为树数据
		/// </summary>
		/// <param name="nodeId">行为树ID，策划配置３位数id</param>
		/// <param name="isCopy">返回的是数据副本还是引用</param>
		/// <returns></returns>
		public NPBehaveData GetBehaveData(string nodeId, bool isCopy = false)
		{
			if (string.IsNullOrEmpty(nodeId))
				return null;
			
			m_DataDict.TryGetValue(nodeId, out var data);
			if (data == null)
				return null;
			// A deep copy lets the caller change the tree without touching the cached data; the
			// default returns the shared instance.
			return !isCopy ? data : data.DeepClone();
		}

		/// <summary>
		/// 通过行为树Id导出技能配置数据
		/// </summary>
		/// <param name="behaveId"></param>
		/// <param name="showTip">是否提示没有该行为树配置</param>
		/// <returns></returns>
		public UnitSkillConfig ExportSkillConfig(string behaveId, bool showTip = false)
		{
			// Results are cached per tree id under the lock. Failures are not cached, so a missing
			// or empty tree is looked up and logged again on each call.
			lock (m_SkillDict)
			{
				if (!m_SkillDict.ContainsKey(behaveId))
				{
					var data = Instance.GetBehaveData(behaveId);
					if (data == null)
					{
						if (showTip)
							Log.Error("传入了没有配置的行为树ID：" + behaveId);
						return null;
					}

					// Only trees whose args is a BehaveInfo can export a skill; any other args, or
					// an empty export, gives null.
					var skillData = (data.args as BehaveInfo)?.ExportSkill(behaveId);
					if (skillData == null || skillData.Count <= 0)
					{
						if (showTip)
							Log.Error("传入了没有配置信息的行为树ID：" + behaveId);
						return null;
					}
					
					var unitSkillConfig = UnitSkillConfigCategory.Instance.Create(skillData);
					m_SkillDict[behaveId] = unitSkillConfig;
				}
				return m_SkillDict[behaveId];
			}
		}
		
		/// <summary>
		/// 是否存在行为树配置数据
		/// </summary>
		/// <param name="nodeId"></param>
		/// <returns></returns>
		public bool ExistBehaveDataConfig(string nodeId)
		{
			var data = GetBehaveData(nodeId);
			// A tree counts as configured only if it exists and its args is set.
			return data != null && data.args != null;
		}
		
		/// <summary>
		/// 创建行为树运行时数据，与自己实现的行为树休戚相关
		/// </summary>
		/// <param name="nodeId"></param>
		/// <param name="clock"></param>
		/// <returns></returns>
		public ETRuntimeTree CreateRuntimeTree(string nodeId, Clock clock)
		{
			// Each runtime tree gets its own deep copy, so running one tree never changes the
			// loaded data or other trees.
			var data = GetBehaveData(nodeId, true);
			if (data == null)
			{
				Log.Error("尝试获取不存在的行为树数据: " + nodeId);
				return null;
			}
			return new ETRuntimeTree(nodeId, data, clock);
		}
	}
}
