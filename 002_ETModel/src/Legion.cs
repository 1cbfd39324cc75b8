/*
 * Holds one legion's shared data as a set of synced objects and containers, and exports them in
 * several forms: full or dirty-only, for storage, updates or replicas. AddDirtyObject registers a
 * changed part with the base and passes the legion to the LegionComponent singleton. Flush then
 * folds each dirty part's sync export into a per-object cache and empties the dirty list, and
 * FlushAsync later writes that cache out concurrently. Exports that read the dirty list therefore
 * see changes only until the next Flush.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
	public class Legion : ILegionDomain
	{
		// 是否主逻辑实例，如果是复制的实例，此属性返回 false
		public readonly bool IsMaster;
		/// <summary>
		/// Derived from the domain key by RadixHelper.UID in the constructor.
		/// </summary>
		public long ActorId { get; private set; }

		// log记录游标数据
		public LegionLogVersion LogVersion;


		public LegionProfile Profile;
		public LegionMembers Members;
		public LegionApplicants Applicants;
		public LegionBoss Boss;
		public LegionDailyData Daily;
		public LegionWeeklyData Weekly;		// 弃用
		public LegionAids Aids;				// 战宠邀请数据
		public LegionWarInfo LegionWar;
		public LegionPoints Points;			// 周围据点
		public LegionCupInfo CupInfo;		// 联赛
		public LegionWildRoarInfo LegionWildRoarInfo;
		public LegionRedPackets RedPackets;
		public LegionBargainInfo BargainInfo;	// 仙缘红利

		public bool IsSaving { get; set; }

		public bool IsEmpty => Members.Count == 0;

		public int MemberCount => Members.Count;

		public int ApplicantCount => Applicants.Count;
		/// <summary>
		/// True from a Flush that cached changes until FlushAsync takes the cache.
		/// </summary>
		public bool WaitForSave => m_CacheDirties.Count > 0;

		/// <summary>
		/// Pending export data per dirty object, kept between Flush and FlushAsync; repeated
		/// flushes of the same object merge into one entry.
		/// </summary>
		protected Dictionary<ISyncableObject, DData> m_CacheDirties = new Dictionary<ISyncableObject, DData>();


		/// <summary>
		/// InitShare runs before the log object is added, so every shared part exists first; a
		/// replica passes isReplica true and gets IsMaster false.
		/// </summary>
		public Legion(string domainKey, DData data, bool isReplica = false)
			: base(domainKey, isReplica)
		{
			IsMaster = !isReplica;

			ActorId = RadixHelper.UID(domainKey);

			// 初始化公共数据
			InitShare(data);
			LogVersion = AddDObject(new LegionLogVersion(this, data));
		}


		public virtual void Flush()
		{
			if (m_DirtyObjects.Count > 0)
			{
				for (int i = 0; i < m_DirtyObjects.Count; i++)
				{
					var obj = m_DirtyObjects[i];
					// An object flushed twice before a save has its newer export copied into the
					// existing cache entry, so one write carries both rounds of changes.
					if (m_CacheDirties.TryGetValue(obj, out var dirty))
					{
						dirty.Copy(obj.ExportToSync());
					}
					else
						m_CacheDirties[obj] = obj.ExportToSync();
					obj.Flush();
				}
				m_DirtyObjects.Clear();
				m_LastAccessTime = DateMgr.Game.Now;
			}
		}


		public override async ETTask FlushAsync()
		{
			if (m_CacheDirties.Count > 0)
			{
				using var multiTask = MultiTask.Create();
				foreach (var kv in m_CacheDirties)
					multiTask.Add(kv.Key.FlushAsync(kv.Value));
				// The cache is emptied before awaiting, so changes flushed while the writes run go
				// into fresh entries for the next save.
				m_CacheDirties.Clear();
				await multiTask.Run();
			}
		}


		public DData Export(string key)
		{
			// Returns null when no synced part uses this key.
			if (m_AllSyncableDatas.TryGetValue(key, out var ob))
			{
				return new DData(key, ob.GetReadOnlyData());
			}
			return null;
		}


		/// <summary>
		/// With onlyDirty it returns null when nothing changed, else each dirty part's update
		/// export under its data key; otherwise a full snapshot of every part. Unlike ExportToDbase
		/// and ExportToUpdate, no key is filtered out. Call it before Flush, which empties the
		/// dirty list.
		/// </summary>
		public DData ExportToReplica(bool onlyDirty = false)
		{
			if (onlyDirty)
			{
				if (m_DirtyObjects.Count == 0)
					return null;
				var data = new DData(m_DirtyObjects.Count);
				foreach (var ob in m_DirtyObjects)
				{
					data.Set(ob.DataKey, ob.ExportToUpdate());
				}
				return data;
			}
			else
			{
				var data = new DData(m_AllSyncableDatas.Count);
				foreach (var p in m_AllSyncableDatas)
				{
					data.Set(p.Key, p.Value.GetReadOnlyData());
				}
				return data;
			}
		}


		public DData GetLogRecordVersion()
		{
			return LogVersion.GetDData();
		}


		public void SetLogRecordVersion(string key, long version)
		{
			LogVersion.SetLong(key, version);
		}


		public long GetLogRecordVersion(string key)
		{
			// Returns 0 for a key never set.
			return LogVersion.GetLong(key, 0);
		}


		public void ClearLogRecordVersion()
		{
			LogVersion.Clear();
		}


		public override void AddDirtyObject(ISyncableObject ob)
		{
			base.AddDirtyObject(ob);
			// After the base registration, the whole legion is also passed to SetDirty on the
			// LegionComponent singleton.
			SingleComponent<LegionComponent>.Instance.SetDirty(this);
		}


		/// <summary>
		/// Master专属接口
		/// </summary>
		public virtual DData ExportToMaster()
		{
			// Returns null on the master; LegionReplica overrides this with its dirty replica
			// data.
			return null;
		}


		/// <summary>
		/// No-op on the master; LegionReplica records the replica.
		/// </summary>
		public virtual void AddReplicaDirty(ILegionReplica replica) { }


		#region 公共属性

		public string Guid => m_DomainKey;

		/// <summary>
		/// These delegate to Profile, so they need InitShare to have run.
		/// </summary>
		public string Name => Profile.Name;

		public int Dist => Profile.Dist;

		public int Icon => Profile.Icon;

		public int Level => Profile.Level;

		public int Exp => Profile.Exp;

		#endregion


		/// <summary>
		/// Single-value parts go through AddDObject and keyed collections through AddDContainer;
		/// IsEmpty, the counts and the Profile properties read the fields set here.
		/// </summary>
		protected void InitShare(DData data)
		{
			Profile = AddDObject(new LegionProfile(this, data));
			Daily = AddDObject(new LegionDailyData(this, data));
			Weekly = AddDObject(new LegionWeeklyData(this, data));
			Boss = AddDObject(new LegionBoss(this, data));
			LegionWar = AddDObject(new LegionWarInfo(this, data));
			CupInfo = AddDObject(new LegionCupInfo(this, data));
			LegionWildRoarInfo = AddDObject(new LegionWildRoarInfo(this, data));
			BargainInfo = AddDObject(new LegionBargainInfo(this, data));

			Members = AddDContainer(new LegionMembers(this, data, true, true));
			Applicants = AddDContainer(new LegionApplicants(this, data, true, true));
			Aids = AddDContainer(new LegionAids(this, data, true, true));
			Points = AddDContainer(new LegionPoints(this, data, true, true));
			RedPackets = AddDContainer(new LegionRedPackets(this, data, true, true));
		}


		public override DData ExportToDbase()
		{
			// Skips every key in LegionNoExportKeys; the auto-load key count is only the initial
			// capacity.
			var data = new DData(RedisConst.LegionAutoLoadKeys.Length);
			foreach (var p in m_AllSyncableDatas)
				if (!RedisConst.LegionNoExportKeys.Contains(p.Key))
					data.Set(p.Key, p.Value.GetReadOnlyData());
			return data;
		}


		public override DData ExportToUpdate()
		{
			// Null when nothing is dirty; parts whose key is in LegionNoExportKeys are skipped, so
			// the result can be empty but not null.
			if (m_DirtyObjects.Count == 0)
				return null;
			var data = new DData(m_DirtyObjects.Count);
			foreach (var ob in m_DirtyObjects)
			{
				if (RedisConst.LegionNoExportKeys.Contains(ob.DataKey))
					continue;
				data.Set(ob.DataKey, ob.ExportToUpdate());
			}
			return data;
		}


		public void LogInfo(string message)
		{
			// Prefixes the guid and name; Name reads Profile.
			Log.Info($"[{Guid}-{Name}]: {message}");
		}


		public void LogWarning(string message)
		{
			Log.Warning($"[{Guid}-{Name}]: {message}");
		}


		public void LogError(string message)
		{
			Log.Error($"[{Guid}-{Name}]: {message}");
		}
	}
}
