/*
 * Stores the role's score for a hero in its entry and passes it to DA.SendHeroComment with an
 * empty comment. Any code other than 200 returns the message.
 */
using ETModel;

namespace ETHotfix
{
    
	//提交评分
	public class CMD_HEROCOMMENT_SCORE: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 9602;
		}
		
		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			var unitId = args.QueryInt("id");
			var score = args.QueryInt("score");
			var hcEns = role.HeroComments.GetHeroComment(unitId, true);
			hcEns.Score = score;
			
			var rst = await DA.SendHeroComment(unitId, role.Guid, role.Name, App.DistId, App.DistIdStr, score, string.Empty);
			if (rst.QueryInt("code") != 200)
			{
				var errMessage = rst.QueryString("message");
				return ResponseUtil.CommonError(errMessage);
			}
			return ResponseUtil.Success;
		}
	}
}
