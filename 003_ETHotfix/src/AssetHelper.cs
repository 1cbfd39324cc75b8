/*
 * Resolves asset bundle names and load times from a JSON config text read once in Awake, and
 * caches each answer per type and asset so later lookups skip the config. GetAssetName prefers an
 * exact entry under the type's "assets" node, else builds prefix + asset + tail. GetAssetTime
 * reads only exact entries. Awake must run before either lookup, since both lock and index the
 * dictionaries it creates.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class AssetHelperAwakeSystem : AwakeSystem<AssetHelper>
	{
		public override void Awake(AssetHelper self)
		{
			self.Awake();
		}
	}

	/// <summary>
	/// 用来处理资源路径的工具
	/// </summary>
	[HideInHierarchy]
	public class AssetHelper : SingleComponent<AssetHelper>
	{
		private DData m_AbData;
		private Dictionary<string, Dictionary<string, string>> m_AbDict;
		private Dictionary<string, Dictionary<string, float>> m_AbTimeDict;

		public void Awake()
		{
			var abData = ConfigHelper.GetText("Other/AbData", ".txt");
			m_AbData = new DData();
			m_AbData.ImportJson(abData);
			m_AbDict = new Dictionary<string, Dictionary<string, string>>();
			m_AbTimeDict = new Dictionary<string, Dictionary<string, float>>();
		}

		public DData GetAbData(string type = "model")
		{
			return m_AbData?.QueryData(type);
		}

		public string GetAssetName(string asset, string defaultAb, string type = "model")
		{
			// The lock covers both the check and the insert, so concurrent callers asking for the
			// same key resolve it only once.
			lock (m_AbDict)
			{
				if( !m_AbDict.ContainsKey(type) )
					m_AbDict[type] = new Dictionary<string, string>();
				if (!m_AbDict[type].ContainsKey(asset))
				{
					var ab = defaultAb;
					if (m_AbData != null)
					{
						var prefab = m_AbData.QueryData(type);
						if (prefab != null)
						{
							//精确配置
							var assets = prefab.QueryData("assets");
							// An exact asset entry takes priority. Otherwise the name is built from
							// the prefix, the asset and the tail.
							if (assets != null && assets.ContainsKey(asset))
							{
								//精确配置
								ab = assets.QueryData(asset).QueryString("ab");
							}
							else
							{
								//历史兼容模式（新的方式会浪费较大空间）
								ab = prefab.QueryString("prefix") + asset + prefab.QueryString("tail");
							}
						}
					}

					// The error is logged only on the first lookup of a type and asset, because
					// the result is cached below even when it is still the default.
					if (ab == defaultAb)
					{
						//ab名字没修改，说明使用了未配置的资源
						Log.Error($"使用了未配置的资源配置： {type}-{asset}");
					}

					m_AbDict[type][asset] = ab;
				}
				return m_AbDict[type][asset];
			}
		}

		public float GetAssetTime(string asset, string type = "model")
		{
			lock (m_AbTimeDict)
			{
				if (!m_AbTimeDict.ContainsKey(type))
					m_AbTimeDict[type] = new Dictionary<string, float>();
				if (!m_AbTimeDict[type].ContainsKey(asset))
				{
					// An asset with no exact entry, or a type with no node, gets 0, and that 0 is
					// cached too.
					float time = 0;
					if (m_AbData != null)
					{
						var prefab = m_AbData.QueryData(type);
						if (prefab != null)
						{
							//精确配置
							var assets = prefab.QueryData("assets");
							if (assets != null && assets.ContainsKey(asset))
							{
								//精确配置
								time = assets.QueryData(asset).QueryFloat("time");
							}
						}
					}

					m_AbTimeDict[type][asset] = time;
				}
				return m_AbTimeDict[type][asset];
			}
		}
	}
}
