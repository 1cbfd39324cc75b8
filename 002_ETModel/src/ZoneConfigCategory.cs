/*
 * Loads zone configs and merged-zone configs from JSON, links each merged entry to the zone it
 * merged into, and answers lookups by id across both maps. Initialize must run before any query.
 * Each merged entry copies its merge time onto its target zone and is grouped under that target.
 */
using MongoDB.Bson;
using System;
using System.Collections.Generic;

namespace ETModel
{
	public class ZoneConfigCategory
    {
		public static ZoneConfigCategory Instance = new ZoneConfigCategory();

		Dictionary<int, ZoneConfig> m_Configs;
		Dictionary<int, ZoneConfig> m_Merged;
		Dictionary<int, List<int>> m_Groups;

		public void Initialize()
        {
			DData[] db = ConfigHelper.GetJsonDatas("Cluster/ZoneConfig");
			m_Configs = new Dictionary<int, ZoneConfig>(db.Length);
            foreach (var item in db)
			{
				// Base zones keep Merged at 0, so IsMerged is false for them. A later merged row
				// may set their Time.
				var config = new ZoneConfig { Time = 0, Merged = 0, Zone = item.QueryInt("zone", 0), Dists = item.QueryIntArray("dists", false) };
				m_Configs.Add(config.Zone, config);
			}
			var merged = ConfigHelper.GetJsonDatas("Cluster/MergedZoneConfig");
			if (merged != null)
			{
				m_Merged = new Dictionary<int, ZoneConfig>(merged.Length);
				foreach (var item in merged)
				{
					var config = new ZoneConfig { Time = DateMgr.Game.GetTime(item.QueryString("time", null), "yyyyMMddHHmmss"), Merged = item.QueryInt("merged", 0), Zone = item.QueryInt("zone", 0), Dists = item.QueryIntArray("dists", false) };
					m_Merged.Add(config.Zone, config);
                    // For example, a merged row with zone 12 and merged 3 copies its time onto
                    // zone 3, if zone 3 is a base zone.
                    if (m_Configs.TryGetValue(config.Merged, out var merged1)) merged1.Time = config.Time;
				}
			}
            else
            {
				m_Merged = new Dictionary<int, ZoneConfig>(0);
			}

			m_Groups = new Dictionary<int, List<int>>();
			foreach (var zone in m_Merged.Values)
            {
				// Lists the merged zone ids under the zone they merged into.
				CollectionHelper.Add(m_Groups, zone.Merged, zone.Zone);
			}
		}

		public void Validate()
        {
			foreach (var kv in m_Merged)
			{
				// A merged id that is also a base id would be hidden in Get, which checks base
				// configs first.
				if (m_Configs.ContainsKey(kv.Key))
				{
					throw new ArgumentException($"{nameof(ZoneConfig)} of {kv.Key} is already exist!");
				}
			}
		}

		public ZoneConfig Get(int id)
        {
			if (m_Configs.TryGetValue(id, out var config)) return config;
			if (m_Merged.TryGetValue(id, out config)) return config;
			return null;
		}

		public List<int> GetGroup(int id)
        {
			if (m_Groups.TryGetValue(id, out var group)) return group;
			return null;
        }
	}

	public class ZoneConfig
	{
		public int Zone;
		public int[] Dists;
		public int Merged;
		public long Time;

		public bool IsMerged => Merged > 0;
		public int LastDist => Dists.Length > 0 ? Dists[^1] : 0;
	}
}
