/*
 * Base for cross-server rankings whose members are legions rather than roles. Every such board is
 * sent to the one configured cross server, and any positive score is accepted while zone support
 * is on. Members are filled from legion figure data, either one at a time or in a batch through
 * the legion API.
 */
using ETModel;
using System;

namespace ETHotfix
{
	public abstract class AZoneLegionRank : AZoneRankHandler
	{
		protected override CrossServerConfig GetZoneServer(int subType, long rankDate)
		{
			return App.Config.CrossServer;
		}

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			// Unlike the base class, there is no per-role unlock check here.
			if (!(VER.IsSupportZone && score > 0)) { return false; }
			return true;
		}

		protected override void Resolve(RankMember member, DData figure)
		{
			member.Name = figure.QueryString("name");
			member.Icon = figure.QueryInt("icon", 0);
			// A missing level defaults to 1, not 0.
			member.LegionLevel = figure.QueryInt("level", 1);
			member.Dist = figure.QueryInt("dist", 0);
		}

		public override async ETTask ResolveAsync(RankMember member)
		{
			var figure = Api.Legion.GetFigure(member.Guid);
			if (figure != null)
			{
				Resolve(member, figure);
			}
			await ETTask.CompletedTask;
		}

		public override async ETTask ResolveAsync(RankMember[] members)
		{
			Api.Legion.Resolve(members, AIRankHandler.Selector, Resolve);
			await ETTask.CompletedTask;
		}

		public override async ETTask MergeAsync(CrossServerConfig source)
		{
			// Unlike the base merge, this runs for every legion board whatever its Period, copying
			// subType 0 and date 0 from the source.
			int count = await CopyFromAsync(source.GetRedisConnection(), 0, 0);
			Log.Event($"[排行榜-{Type}] 从战区 [{source.Id}] 合并 {count} 条记录");
		}
	}
}
