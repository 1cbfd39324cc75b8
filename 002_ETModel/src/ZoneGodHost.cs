/*
 * Keeps the hosts of one zone as entities keyed by guid, each with rank, currencies and a request
 * list under short keys, plus two lookup views over them. AddMember stores only the rank. The rank
 * map and the sorted list change only when RefreshMembers or Clear runs, so RefreshMembers must
 * run after hosts are added or loaded.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	public class ZoneGodHost : AGameplayEntity
	{
		public string Guid => m_Index;
		public long ActorId { get; private set; }

		// 西王母排名, 1-10名会有标记
		public int Rank
		{
			get => GetInt("p1", 0);
			set => SetInt("p1", value);
		}

		// 西王母金币
		public int Gold
		{
			get => GetInt("p2", 0);
			set => SetInt("p2", value);
		}

		// 西王母仙晶
		public int Essence
		{
			get => GetInt("p3", 0);
			set => SetInt("p3", value);
		}

		// 西王母鉴定
		public int Auth
		{
			get => GetInt("p4", 0);
			set => SetInt("p4", value);
		}

		// 西王母诉求
		public List<string> Request
		{
			get => GetStringList("p5");
			set => Set("p5", value);
		}


		public ZoneGodHost(DContainer container, string index, DData db, bool isDirty) 
			: base(container, index, db, isDirty)
		{
			// Derived from the entity index, which is also Guid.
			ActorId = RadixHelper.UID(index);
		}
	}


	public class ZoneGodHostContainer : AGameplayContainer
	{
		public override string DataKey => "p3";


		public readonly Dictionary<int, ZoneGodHost> Members = new Dictionary<int, ZoneGodHost>(30);

		public readonly List<ZoneGodHost> SortList = new List<ZoneGodHost>(30);


		public ZoneGodHostContainer(DDomain domain, DData db) : base(domain, db)
		{

		}


		protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
		{
			return new ZoneGodHost(this, index, entityDB, isDirty);
		}


		public override void Clear()
		{
			base.Clear();
			Members.Clear();
			SortList.Clear();
		}


		public void RefreshMembers()
		{
			Members.Clear();
			SortList.Clear();
			// Two hosts with the same rank both land in SortList, but only the later one stays in
			// the rank map.
			foreach (ZoneGodHost host in Values)
			{
				Members[host.Rank] = host;
				SortList.Add(host);
			}
			// 按排名从小到大排序
			SortHelper.SortQ(SortList, v => (ulong) v.Rank, true);
		}


		public ZoneGodHost GetMember(int slot)
		{
			// Null when no host has this rank.
			return Members.TryGetValue(slot, out var ret) ? ret : null;
		}


		public ZoneGodHost GetMember(string guid)
		{
			return Query(guid) as ZoneGodHost;
		}


		public ZoneGodHost AddMember(string guid, int rank)
		{
			return New(guid, new DData("p1", rank)) as ZoneGodHost;
		}
	}
}
