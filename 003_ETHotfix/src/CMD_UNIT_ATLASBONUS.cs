/*
 * Grants the one-time atlas reward for a unit. The unit must have a UnitAtlas record and no reward
 * claimed yet, and the amount is read from HeroAtlasDiamonds at the index of the unit config's
 * quality.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    //领取单位图鉴奖励
    public class CMD_UNIT_ATLASBONUS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2036;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int unitId = args.QueryInt("unit");
            //判断是否已解锁当前图鉴
            if(!player.HasRecord(RecordType.UnitAtlas, unitId))
            {
                return ResponseUtil.CommonError("Unit_NoHave");
            }
            //判断是否已领取过奖励
            if (player.Profile.IsHeroAtlasBonusRecived(unitId))
            {
                return ResponseUtil.CommonError("Activity_Bonused");
            }
            var unitConfig = UnitConfigCategory.Instance.Get(unitId);
            // Qualities outside the table set no claim flag and give nothing, yet the request
            // still returns success; inside it, the flag is set before the bonus.
            if (CommonConfig.HeroAtlasDiamonds.Length > unitConfig.Quality)
            {
                //添加领取标识
                player.Profile.SetHeroAtlasBonus(unitId);
                player.GiveBonus(1002, CommonConfig.HeroAtlasDiamonds[unitConfig.Quality], "英雄图鉴奖励");
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
