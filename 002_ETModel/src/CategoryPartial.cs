/*
 * Groups play-service configurations by service type and works out which game-server districts
 * each configuration covers. The category constructor reads each row's "service" value, creates
 * one Group per type, and lets that Group build a PlayServiceConfig whose Id comes from the type
 * and its position in the group. Afterwards every config is also copied into a flat map by Id.
 * Each config parses its "rule" string into districts, and the group's shared Dists set stops two
 * configs of the same type from claiming one district. Queries look up configs by Id, by district
 * or by area.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{

	public class PlayServiceCategory
	{
		public class Group
		{
			public readonly int Service;
			/// <summary>
			/// This set is shared by every config of this service type. Parse adds each claimed
			/// district here, so the first config in row order to claim a district keeps it, and
			/// later configs skip it.
			/// </summary>
			public readonly HashSet<int> Dists; // 合服后的分组下服的Id不会变，但childs会改变所以不能依赖childs
			public readonly Dictionary<int, PlayServiceConfig> Datas = new Dictionary<int, PlayServiceConfig>();

			public int Count => Datas.Count;
			public ICollection<int> Keys => Datas.Keys;
			public ICollection<PlayServiceConfig> Values => Datas.Values;

			public Group(int type)
			{
				Service = type;
				Dists = new HashSet<int>(GameServerConfigCategory.Instance.Count);
			}

			public void Add(DData data)
			{
				// The config reads Count before it is added, so numbering starts at 1 and follows
				// row order within the type.
				PlayServiceConfig playService = new PlayServiceConfig(this, data);
				Datas.Add(playService.Id, playService);
			}

			public PlayServiceConfig Get(int id)
			{
				if (Datas.TryGetValue(id, out var group)) return group;
				return null;
			}

			public PlayServiceConfig GetDist(int distId)
			{
				// Returns the first config that contains the district. Because the shared Dists
				// set prevents duplicates within a group, at most one config can match.
				foreach (var config in Values)
				{
					if (config.IsDistJoin(distId)) return config;
				}
				return null;
			}
		}

		private readonly Dictionary<int, Group> m_Services = new Dictionary<int, Group>();

		// 很多情况下需要任意获取，这里缓存了一个
		private readonly Dictionary<int, PlayServiceConfig> m_Configs = new Dictionary<int, PlayServiceConfig>();

		public ICollection<int> Services => m_Services.Keys;
		public int ServiceCount => m_Services.Count;
		public int Count => m_Configs.Count;
		public ICollection<int> Keys => m_Configs.Keys;
		public ICollection<PlayServiceConfig> Values => m_Configs.Values;

		public PlayServiceCategory(DData[] datas)
		{
			// With a null array both maps stay empty, so lookups return null or yield nothing.
			if (datas != null)
			{
				foreach (var data in datas)
				{
					// Rows without a service value fall into type 0.
					int type = data.QueryInt("service", 0);
					if (!m_Services.TryGetValue(type, out var group))
					{
						group = new Group(type);
						m_Services.Add(type, group);
					}

					group.Add(data);
				}

				// Filled only after all groups are built. Add throws if two configs share an Id;
				// the Id formula avoids this while each type has at most MaxNo configs.
				m_Configs.EnsureCapacity(datas.Length);
				foreach (var group in m_Services.Values)
				{
					foreach (var item in group.Datas)
					{
						m_Configs.Add(item.Key, item.Value);
					}
				}
			}
		}

		public PlayServiceConfig Get(int serviceId)
		{
			if (m_Configs.TryGetValue(serviceId, out var config)) return config;
			return null;
		}

		/// <summary>
		/// Returns the config of this type whose rule claimed the district, or null if none did.
		/// </summary>
		public PlayServiceConfig GetGameService(int type, int distId)
		{
			if (!m_Services.TryGetValue(type, out var group)) return null;
			return group.GetDist(distId);
		}

		public IEnumerable<PlayServiceConfig> GetAreaServices(int type, int areaId)
		{
			if (m_Services.TryGetValue(type, out var group))
			{
				foreach (var config in group.Values)
				{
					if (config.IsArea(areaId)) yield return config;
				}
			}
		}

		/// <summary>
		/// Yields matching configs of every type, group by group. Configs whose Area is null never
		/// match.
		/// </summary>
		public IEnumerable<PlayServiceConfig> GetAreaServices(int areaId)
		{
			foreach (var group in m_Services.Values)
			{
				foreach (var config in group.Values)
				{
					if (config.IsArea(areaId)) yield return config;
				}
			}
		}

		/// <summary>
		/// Returns the group's own dictionary, so any change the caller makes alters the category.
		/// </summary>
		public Dictionary<int, PlayServiceConfig> GetServices(int type)
		{
			if (!m_Services.TryGetValue(type, out var group)) return null;
			return group.Datas;
		}

		public ICollection<int> GetServiceKeys(int type)
		{
			if (!m_Services.TryGetValue(type, out var group)) return null;
			return group.Keys;
		}

		public ICollection<PlayServiceConfig> GetServiceValues(int type)
		{
			if (!m_Services.TryGetValue(type, out var group)) return null;
			return group.Values;
		}
	}

	public class PlayServiceConfig
	{
		/// <summary>
		/// Multiplier that packs the service type and the per-type number into one Id. For example,
		/// the third config of service 3 gets 3 * 1000 + 3 = 3003.
		/// </summary>
		public const int MaxNo = 1000;

		public readonly int Id;
		public readonly int No;
		public readonly int Service;
		public readonly RegionServerConfig Area;	// 可能为null

		private int m_FirstDist;
		public readonly Dictionary<int, GameServerConfig> Dists = new Dictionary<int, GameServerConfig>();

		/// <summary>
		/// A config whose area id did not resolve to a region server is treated as disabled.
		/// </summary>
		public bool Disable => Area == null;
		public bool IsNull => Dists.Count == 0;
		public int Count => Dists.Count;
		public ICollection<int> DistKeys => Dists.Keys;
		public ICollection<GameServerConfig> DistConfigs => Dists.Values;

		public PlayServiceConfig(PlayServiceCategory.Group group, DData data)
		{
			Service = group.Service;
			No = group.Count + 1;   // no = Count + 1
			Id = Service * MaxNo + No;
			Area = RegionServerConfigCategory.Instance.Get(data.QueryInt("area", 0));
			Parse(group, data);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsArea(int id) => Area != null && Area.Id == id;
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsDistJoin(int distId) => Dists.ContainsKey(distId);
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsFirstDist(int distId) => m_FirstDist == distId;

		public GameServerConfig GetDist(int distId)
		{
			return Dists.TryGetValue(distId, out var config) ? config : null;
		}

		private void Parse(PlayServiceCategory.Group group, DData data)
		{
			// The rule is a comma-separated list of tokens. "*" means every district, "N*" means
			// every district whose Group is N, "a-b" is an inclusive id range, and anything else
			// is a single id. Empty entries are dropped and whitespace is trimmed.
			var str = data.QueryString("rule", null);
			if (!string.IsNullOrWhiteSpace(str))
			{
				int maxCapacity = GameServerConfigCategory.Instance.Count;
				foreach (var rule in str.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
				{
					if (rule == "*")
					{
						// Reserves room only for districts not yet taken by another config of this
						// type.
						Dists.EnsureCapacity(maxCapacity - group.Dists.Count);
						foreach (var item in GameServerConfigCategory.Instance.Dists)
						{
							if (group.Dists.Add(item.Key))
							{
								Dists[item.Key] = item.Value;
							}
						}
						// "*" stops parsing, so any tokens after it are ignored. Earlier tokens
						// have already claimed their districts.
						break;
					}
					if (rule.EndsWith('*'))
					{
						// Strips the trailing "*" and parses the rest as a server group. For
						// example, "2*" selects every district whose Group is 2. A prefix that is
						// not a number throws.
						if (int.TryParse(rule.AsSpan(0, rule.Length - 1), out var barId))
						{
							Dists.EnsureCapacity(GameServerConfigCategory.Instance.GetGroupNum(barId));
							foreach (var item in GameServerConfigCategory.Instance.Dists)
							{
								if (item.Value.Group == barId && group.Dists.Add(item.Key))
								{
									Dists[item.Key] = item.Value;
								}
							}
							continue;
						}
						else throw new FormatException($"Bad {nameof(PlayServiceConfig)} rule of {rule} in {str}");
					}
					if (rule.Contains('-'))
					{
						// For example, "5-8" tries ids 5 through 8 and claims each one that exists
						// in the game server category and is still free in the group. Only the
						// first two parts are read.
						string[] r = rule.Split('-', StringSplitOptions.TrimEntries);
						if (!int.TryParse(r[0], out var min)) throw new FormatException($"Bad {nameof(PlayServiceConfig)} rule of {rule} in {str}");
						if (!int.TryParse(r[1], out var max)) throw new FormatException($"Bad {nameof(PlayServiceConfig)} rule of {rule} in {str}");
						Dists.EnsureCapacity(Math.Min(max - min + 1, maxCapacity));
						for (int distId = min; distId <= max; distId++)
						{
							var config = GameServerConfigCategory.Instance.GetDist(distId);
							if (config != null && group.Dists.Add(distId))
							{
								Dists[distId] = config;
							}
						}
						continue;
					}

					// A bare token must be an integer. Ids unknown to the game server category, or
					// already claimed in the group, are skipped without error.
					if (!int.TryParse(rule, out var id)) throw new FormatException($"Bad {nameof(PlayServiceConfig)} rule of {rule} in {str}");
					var config1 = GameServerConfigCategory.Instance.GetDist(id);
					if (config1 != null && group.Dists.Add(id))
					{
						Dists[id] = config1;
					}
				}
			}

			// Stores the first key in Dists enumeration order. With no districts, m_FirstDist
			// stays 0.
			foreach (var item in Dists)
			{
				// 取第一个区服Id
				m_FirstDist = item.Key;
				break;
			}
		}

	}
}
