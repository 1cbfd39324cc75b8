/*
 * Builds the comment page for one hero by merging the role's own stored entry with results from DA
 * calls. The caller's own comment and the paged list go into the p1 map; this happens for the own
 * comment only when arg p1 is true and a comment is stored. On page 1 the score summary is added,
 * and a separate set of entries goes into the p2 map. Each entry is keyed by role guid and carries
 * guid, p1 name, p2 comment text and p3 a like figure. The role's own entries show the locally
 * stored name and comment instead of the returned text.
 */
using ETModel;

namespace ETHotfix
{
    
	//获取英雄评分评论
	public class CMD_HEROCOMMENT_GET: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 9601;
		}
		
		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			var unitId = args.QueryInt("id");
			var page = args.QueryInt("page");
			var result = new DData();
			var comments = new DData();
			var hcComments = new DData();
			var hcEns = role.HeroComments.GetHeroComment(unitId);
			var b1 = args.QueryBoolean("p1");
			//自己的评论
			if (b1 && hcEns != null && !string.IsNullOrEmpty(hcEns.Comment))
			{
				var selfComment = await DA.GetHeroComment(unitId, false, 1, 1, role.Guid);
				var items = selfComment?.QueryData("data")?.QueryDataList("items");
				// When the lookup of the role's own comment fails or returns no items, the entry
				// is built from local data. Its p3 is then 1 or 0, depending on whether the role's
				// guid is in its own GoodGuids list. Otherwise p3 is the returned relatedCount.
				if(selfComment.QueryInt("code") != 200  || items == null || items.Count == 0)
				{
					var p = new DData();
					p.Set("guid", role.Guid);
					p.Set("p1", role.Name);
					p.Set("p2", hcEns.Comment);
					if (hcEns.GoodGuids != null)
						p.Set("p3", hcEns.GoodGuids.Contains(role.Guid) ? 1 : 0);
					comments.Add(role.Guid, p);
				}
				else
				{
					var item = items[0];
					var p = new DData();
					p.Set("guid", role.Guid);
					p.Set("p1", role.Name);
					p.Set("p2", hcEns.Comment);
					p.Set("p3", item.QueryInt("relatedCount"));
					comments.Add(role.Guid, p);
				}
				
			}
			
			//获取基本评分信息
			if (page == 1)
			{
				var scoreResult = await DA.GetHeroScore(unitId);
				// A failed score lookup returns early with score 100 and only the own comment,
				// skipping both comment lists.
				if (scoreResult.QueryInt("code") != 200)
				{
					result.Set("score", 100);
					if(comments.Count > 0)
						result.Set("p1", comments);
					return result;
				}
			
				// The int cast truncates the average, so 4.7 becomes 4; missing fields fall back
				// to 0.
				var avg = (int)(scoreResult?.QueryData("data")?.QueryData("aggregation")?.QueryDouble("avg") ?? 0);
				var count = scoreResult?.QueryData("data")?.QueryInt("eventCount") ?? 0;

				result.Set("score", avg);
				result.Set("count", count);
			}

			//获取首评
			if (page == 1)
			{
				var firstResult = await DA.GetHeroComment(unitId, true, 1, 3);
				var items = firstResult?.QueryData("data")?.QueryDataList("items");
				if (firstResult.QueryInt("code") == 200 && items != null && items.Count > 0)
				{
					for (int i = 0; i < items.Count; i++)
					{
						var item = items[i];
						var p = new DData();
					
						var guid = item.QueryData("eventData").QueryString("roleId");
						p.Set("guid", guid);
						if(guid == role.Guid && hcEns != null){
							p.Set("p1", role.Name);
							p.Set("p2", hcEns.Comment);
						}
						else
						{
							p.Set("p1", item.QueryData("eventData").QueryString("roleName"));
							p.Set("p2", item.QueryData("eventData").QueryString("comment"));
						}
						p.Set("p3", item.QueryInt("relatedCount") );
						hcComments.Add(guid, p);
					}
				}
			}
			//获取评论列表
			var msgResult = await DA.GetHeroComment(unitId, false, page, 10);
			var msgItems = msgResult?.QueryData("data")?.QueryDataList("items");
			if (msgResult.QueryInt("code") == 200 && msgItems != null && msgItems.Count > 0)
			{
				for (int i = 0; i < msgItems.Count; i++)
				{
					var item = msgItems[i];
					var p = new DData();
					var guid = item.QueryData("eventData").QueryString("roleId");
					p.Set("guid", guid);
					if(guid == role.Guid && hcEns != null){
						p.Set("p1", role.Name);
						p.Set("p2", hcEns.Comment);
					}
					else
					{
						p.Set("p1", item.QueryData("eventData").QueryString("roleName"));
						p.Set("p2", item.QueryData("eventData").QueryString("comment"));
					}
					p.Set("p3", item.QueryInt("relatedCount") );
					comments.Add(guid, p);
				}
			}
			
			result.Set("p1", comments);
			result.Set("p2", hcComments);
			return result;
		}
		
	}
}
