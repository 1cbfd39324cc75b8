/*
 * Pays out a recommended-team reward per hero slot. Each hero in the configured list that the
 * player has a record for earns one share of HeroBonus. Each paid slot index is marked on the
 * profile so that it cannot pay again.
 */
using System.Collections.Generic;
using ETModel;
namespace ETHotfix 
{
    public class CMD_TEAM_BONUS : RoleCommand
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3013;
        }
        
        /// <summary>
        /// 处理流程
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // 团队奖励
            var teamId = args.QueryInt("team");
            var config = RecommendTeamConfigCategory.Instance.Get(teamId);
            if (config == null) return ResponseUtil.CommonError("Data_Error");
            var heroList = config.HeroList;
            if (heroList == null) return ResponseUtil.CommonError("Data_Error");
            // success counts slots that can pay now and receive counts slots already paid; heroes
            // without a record count toward neither.
            int success = 0;
            int receive = 0;
            var canReceive = new List<int>();
            // An empty HeroList leaves receive at 0, which equals its length, so the request ends
            // with Reward_Received.
            for (int i = 0, l = heroList.Length; i < l; i++)
            {
                if (player.HasRecord(1509, heroList[i]))
                {
                    if(!player.Profile.IsRecommendHeroBonusRecived(teamId, i))
                    {
                        success++; 
                        canReceive.Add(i);
                    }
                    else
                        receive++;
                }
            }
            // 已经领取过
            if (receive == heroList.Length) return ResponseUtil.CommonError("Reward_Received");
            // 没有可领取奖励
            if (success <= 0) return ResponseUtil.CommonError("Unit_Team_UnFinish");
            foreach (var i in canReceive)
            {
                player.Profile.SetRecommendHeroBonus(config.Id, i);
            }
            // The amount scales with the count: with HeroBonusNum 50 and three newly eligible
            // heroes, the player gets 150 in one grant after all three slots are marked.
            player.GiveBonus(config.HeroBonus, config.HeroBonusNum * success, "推荐阵容奖励", 0, 0L);
            return await ResponseUtil.SuccessTask();
        }
    }
}
