/*
 * Toggles the role's like on another role's comment for one hero. If the target guid is already in
 * the stored GoodGuids list, it is removed and DA.SendHeroCommentCancelGood is called; otherwise
 * it is added and DA.SendHeroCommentGood is called. The reply p1 is -1 or 1 so the client can
 * adjust the shown count. A code other than 200 returns the error message instead.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    
	//评论分享
	public class CMD_HEROCOMMENT_GOOD: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 9604;
		}
		
		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			var unitId = args.QueryInt("id");
			var guid = args.QueryString("guid");
			var hcEns = role.HeroComments.GetHeroComment(unitId, true);
			var add = 0;
			
			if (hcEns.GoodGuids == null)
				hcEns.GoodGuids = new List<string>();
			
			if (hcEns.GoodGuids.Contains(guid))
			{
				hcEns.GoodGuids.Remove(guid);
				hcEns.GoodGuids = hcEns.GoodGuids;
				add = -1;
				var rst = await DA.SendHeroCommentCancelGood(unitId, role.Guid, guid);
				if (rst.QueryInt("code") != 200)
				{
					var errMessage = rst.QueryString("message");
					return ResponseUtil.CommonError(errMessage);
				}
			}
			else
			{
				hcEns.GoodGuids.Add(guid);
				hcEns.GoodGuids = hcEns.GoodGuids;
				add = 1;
				var rst = await DA.SendHeroCommentGood(unitId, role.Guid, role.Name, App.DistId, App.DistIdStr, guid);
				if (rst.QueryInt("code") != 200)
				{
					var errMessage = rst.QueryString("message");
					return ResponseUtil.CommonError(errMessage);
				}
			}
		
			return new DData("p1", add);
		}
	}
}
