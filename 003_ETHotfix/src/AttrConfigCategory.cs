/*
 * Indexes attribute rows by Key and by UnitAttrKind after loading. Keys not in the table are
 * resolved through GlobalAttrHelper's extended keys. GetFullConfig and GetFinalConfig follow that
 * chain until a table key is found, and GetFullConfig also reports whether the detour happened.
 * EndInit publishes the instance and installs AttrInfo.BattleProxy on top of GetFullConfig.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(ConfigFlag.AllService)]
	public class AttrConfigCategory: ACategory<AttrConfig>
	{
		public const string GKey = "G_";
		public const string ExtGKey = $"Ext{GKey}";
		private Dictionary<string, AttrConfig> m_Configs;
		private Dictionary<UnitAttrKind, List<AttrConfig>> m_KindConfigs;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			
			m_Configs = new Dictionary<string, AttrConfig>();
			m_KindConfigs = new Dictionary<UnitAttrKind, List<AttrConfig>>();
			dict.Foreach((key, value) =>
			{
				// TryAdd keeps the first row for a duplicate Key, while the kind lists receive
				// every row.
				m_Configs.TryAdd(value.Key, value);
				if (!m_KindConfigs.ContainsKey(value.UnitAttrKind))
				{
					m_KindConfigs.Add(value.UnitAttrKind, new List<AttrConfig>());
				}
				m_KindConfigs[value.UnitAttrKind].Add(value);
			});
		}

		/// <summary>
		/// 兼容基础属性G拓展属性
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public AttrConfig GetConfig(string key)
		{
			// Direct key only; returns null when absent, without any extended lookup.
			return m_Configs.GetValueOrDefault(key);
		}

		/// <summary>
		/// 兼容获取全量属性（含G属性）
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public (AttrConfig, bool) GetFullConfig(string key)
		{
			//普通属性
			if (m_Configs.TryGetValue(key, out var attr))
			{
				return (attr, false);
			}
			// When GlobalAttrHelper has no instance, ext is null and the key resolves to nothing.
			string ext = SingleComponent<GlobalAttrHelper>.Instance?.GetExtKey(key);
			if (!string.IsNullOrEmpty(ext))
			{
				// GetFinalConfig may follow several extended keys. The flag is true even when the
				// chain ends in null.
				return (GetFinalConfig(ext), true);
			}
			return (null, false);
		}

		public AttrConfig GetFinalConfig(string key)
		{
			//普通属性
			if (m_Configs.TryGetValue(key, out var attr))
			{
				return attr;
			}
			string ext = SingleComponent<GlobalAttrHelper>.Instance?.GetExtKey(key);
			if (!string.IsNullOrEmpty(ext))
			{
				return GetFinalConfig(ext);
			}
			return null;
		}

		public Dictionary<string, AttrConfig> GetConfigs()
		{
			return m_Configs;
		}

		public List<AttrConfig> GetConfigsByKind(UnitAttrKind kind)
		{
			// Returns null rather than an empty list for a kind with no rows.
			if (m_KindConfigs.TryGetValue(kind, out var configs)) { return configs; }
			return null;
		}
		
		public bool GetIsValue(string key)
		{
			bool isValue = false;
			var config = GetConfig(key);
			if (config != null)
			{
				isValue = config.IsValue;
			}
			else
			{
				// Falls back to the extended config. A key unknown to both counts as not a value,
				// so GetIsPercent treats it as a percent.
				config = SingleComponent<GlobalAttrHelper>.Instance.GetExtConfig(key);
				if (config != null)
				{
					isValue = config.IsValue;
				}
			}
			return isValue;
		}
		
		public bool GetIsPercent(string key)
		{
			//召唤物系统特殊的强化万分比
			if (key == "SummonStrengthen")
			{
				return true;
			}
			return !GetIsValue(key);
		}

		public string GetAttrValue(string type, Fix64 value)
		{
			if (string.IsNullOrEmpty(type))
			{
				return value.ToString();
			}
			// Value attributes print as whole numbers via int_value; others, and an empty type,
			// use Fix64's ToString.
			bool isValue = Instance.GetFinalConfig(type).IsValue;
			if (isValue) { return $"{value.int_value}"; }
			return value.ToString();
		}
		
		#region base

		public override Type ConfigType => typeof(AttrConfig);

		public override string ConfigFile => "AttrConfig";

		public static AttrConfigCategory Instance;

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
			// A battle attribute is one this table knows, directly or through its extended (G)
			// keys; player attributes, ExtUnlock and ExtBonus are not.
			AttrInfo.BattleProxy = attr => Instance.GetFullConfig(attr).Item1 != null;
		}
		#endregion
	}
}
