/*
 * Stores which role holds each priority rank, one string per KEY(rank) entry, and keeps Members as
 * a reverse role-to-rank index. RefreshMembers rebuilds that index from the stored entries, and
 * SetMember and DelMember keep it in step.
 */
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// 昆仑镜各主会竞争优先级
	/// </summary>
	public class ZoneGodRegions : AGameplayObject
	{
		public override string DataKey => "p2";

		public readonly Dictionary<string, int> Members = new Dictionary<string, int>();

		public ZoneGodRegions(DDomain domain, DData db) : base(domain, db)
		{
		}


		public override void Clear()
		{
			base.Clear();
			Members.Clear();
		}


		public void RefreshMembers()
		{
			Members.Clear();
			foreach (var p in this)
			{
				var rank = DDomain.INDEX(p.Key);
				Members[p.Value as string] = rank;
			}
		}


		public int GetRank(string role)
		{
			// 0 when the role has no rank.
			return Members.TryGetValue(role, out var ret) ? ret : 0;
		}


		public string GetMember(int rank)
		{
			return GetString(DDomain.KEY(rank), null);
		}


		public void SetMember(int rank, string role)
		{
			Set(DDomain.KEY(rank), role);
			Members[role] = rank;
		}


		public void DelMember(string role)
		{
			if (Members.TryGetValue(role, out var rank))
			{
				Members.Remove(role);
				Remove(DDomain.KEY(rank));
			}
		}
	}
}
