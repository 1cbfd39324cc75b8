/*
 * Handles a hero comment submission: the text must pass the word filter, the role may hold only
 * one comment per hero id, and the hero unit must not be below OrangeSS quality. The comment is
 * then stored on the role and sent through DA.SendHeroComment, and the stored value is put back
 * when the reply code is not 200.
 */
using ETModel;

namespace ETHotfix
{
    
	//提交评论
	public class CMD_HEROCOMMENT_COMMENT: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 9603;
		}

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			var unitId = args.QueryInt("id");
			var message = args.QueryString("p1");

			var containsSensitive = await WordFilterSystem.VerifyHeroComment(SingleComponent<WordFilterComponent>.Instance, role.Player, message);
			if (containsSensitive != null)
				return ResponseUtil.CommonError(containsSensitive);

			var hcEns = role.HeroComments.GetHeroComment(unitId, true);
			
			if (!string.IsNullOrEmpty(hcEns.Comment))
			{
				return ResponseUtil.CommonError("Hero_Comment_Only_One");
			}

			var unit = role.UnitContainer.GetUnitByClassId(unitId, 1);
			if (unit.Quality.IsQualitySmaller((int)UnitQuality.OrangeSS))
			{
				return ResponseUtil.CommonError("Hero_Comment_Quality");
			}
			
			// Saving the previous value lets the role's record be reverted if the send fails, so a
			// rejected comment does not block a later try.
			var oldComment = hcEns.Comment;
			hcEns.Comment = message;
			var rst = await DA.SendHeroComment(unitId, role.Guid, role.Name, App.DistId, App.DistIdStr, 0, hcEns.Comment);
			if (rst.QueryInt("code") != 200)
			{
				hcEns.Comment = oldComment;
				var errMessage = rst.QueryString("message");
				return ResponseUtil.CommonError(errMessage);
			}
			return ResponseUtil.Success;
		}

		
	}
}
