/*
 * Handles message 6057, a single race draw paid with item 1070 at a race-specific cost. After the
 * bag, unlock 99 and race checks, it picks a card and gives it. It then logs the draw, deducts the
 * cost, increments AccuRace and returns the exported bonus.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_DRAW_RACEACCU : RoleCommand
{
    public override ushort GetMsgID() => 6057;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        // 背包满了不给抽卡
        if(player.UnitContainer.GetHerosCount() >= player.GetHeroBagLimit()) return ResponseUtil.CommonError("Unit_HeroBagFull");
        // 数据查询
        var role = player.Role;
        var race = args.QueryInt("race");
        //unlock
        if(!player.IsUnlock(99)) return ResponseUtil.CommonError("Unlock_Function");
        if (race == 0) return ResponseUtil.CommonError("Draw_RaceNoSelect");
        // 是否有足够的洗练晶核
        var accuCost = SingleComponent<DrawHelper>.Instance.GetRaceDrawAccuCost(race);
        if (player.GetItemNum(1070) < accuCost) return ResponseUtil.CommonError("Draw_RaceDrawAccu_Cost");
        // 逻辑处理
        // 随机幸运1520必出id
        var isJihuan = SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race);
        // For dimming races where GetAccuRaceNormal is true, Next(100) below 70 gives card 1520.
        // The flag is then cleared after a lucky hit and set otherwise, so two lucky hits cannot
        // come in a row.
        var randomLuckyId = isJihuan && role.DrawInfo.GetAccuRaceNormal() && RandomX.I.Next(100) < 70;
        // 随机id
        var cardId = 0;
        if (randomLuckyId)
        {
            cardId = 1520;
        }
        else
        {
            var hasUnlock = role.IsSlotUnlock(201);
            cardId = SingleComponent<DrawHelper>.Instance.RaceDrawAccu(player, race, hasUnlock, RandomX.I);
            // A non-positive id from RaceDrawAccu aborts before the card is given or any cost is
            // taken.
            if(cardId <= 0) return ResponseUtil.CommonError("Data_Error");
        }
        // 是否到了必出幸运概率
        if(isJihuan) role.DrawInfo.SetAccuRaceNormal(!randomLuckyId);
        
        // 给卡片
        player.GiveBonus(cardId, 1, "晶核招募", 0);
        // 统计
        TA.LogDraw(player, RadixHelper.UID(IdGenerater.GenerateId()), 10 + race, 1, null, role.DrawInfo.AccuRace, cardId, randomLuckyId, 0, 0);
        // 扣除道具
        role.CostItem(1070, accuCost, "晶核招募", true);
        // 增加抽卡次数
        role.DrawInfo.AccuRace++;
        
        var rep = new DData();
        // 载入抽卡
        var others = RoleExtension.ExportBonus(player.Role);
        rep.Set("bonus", others);
        // 返回responce
        return rep;
    }
}
