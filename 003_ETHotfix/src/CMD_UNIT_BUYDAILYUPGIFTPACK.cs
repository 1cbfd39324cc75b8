/*
 * Sells a daily hero upgrade gift pack for diamonds, up to the config's BuyCount. The pack's daily
 * counter is read and compared with the limit, then raised by one, after which the diamonds are
 * spent and each bonus in the pack is given.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 英雄升级升阶礼包
    /// </summary>
    public class CMD_UNIT_BUYDAILYUPGIFTPACK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2035;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int configid = args.QueryInt("configid");
            var config = DailyUnitUpGiftPackConfigCategory.Instance.Get(configid);//礼包配置
            if (config == null)
            {
                // Unknown pack ids, like exhausted limits, return an error with an empty code.
                return ResponseUtil.CommonError("");
            }

            var buyCount = player.Daily.GetDailyUnitUpFlag(config.Id);//已购买数量
            // With BuyCount 3, a purchase succeeds while the stored count is 0, 1 or 2.
            if (config.BuyCount > buyCount)//判断是否超过限购数量
            {
                if (player.CheckDiamond(config.CostCount))//判断是否够钻石
                {
                    // The counter is raised before the diamonds are spent and the bonuses granted.
                    player.Daily.SetDailyUnitUpFlag(config.Id, buyCount + 1);
                    player.UseDiamond(config.CostCount, "英雄升级升阶每日礼包");
                    //执行礼包内容
                    var bonus = config.GetBonusInfos();         
                    for (int i = 0; i < bonus.Count; i++)
                    {
                        player.GiveBonus(bonus[i].ClassId, bonus[i].Amount, "英雄升级升阶每日礼包");
                    }
                }
                else
                {
                    return ResponseUtil.CommonError("NotEnough_Diamond");
                }
            }
            else
            {
                return ResponseUtil.CommonError(""); 
            }
            return ResponseUtil.Success;
        }
    }
}
