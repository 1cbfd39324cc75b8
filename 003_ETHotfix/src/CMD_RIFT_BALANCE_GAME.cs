/*
 * Handles message 8901, settling a rift battle. It checks that the rift theme is open and in
 * battle time, and that "riftlv" matches ProgValue2 as stored by message 8900. The result comes
 * from saved battle data when "isJump" is set, or from BattleHelper for a claimed win. A confirmed
 * win on a new level raises ProgValue and updates the theme rank.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RIFT_BALANCE_GAME : RoleCommand //深渊废墟结算
    {
        public override ushort GetMsgID() { return 8901; }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            Theme rift = role.GetThemeByType(ThemeType.RiftBattle);
            if (rift == null || !rift.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            if (!rift.CheckGiftInBattleTime())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            int level = args.QueryInt("riftlv");
            if (rift.ProgValue2 != level) {
                return ResponseUtil.CommonError("Data_Error");
            }
            //计算结果
            BattleType battleType = BattleType.Rift;
            DData playerTeam = role.Player.GetBattleTeam(battleType),
                battleResult = args.QueryBoolean("isJump") ? role.Player.GetBattleDb(battleType) : default;
            // 设置当前层数，提交的时候，需要使用
            args.SetInt("step", rift.Step);
            bool isWin = args.QueryBoolean("isWin");
            // Claimed losses skip the query and stay false. A claimed win is kept only if the
            // result's "iswin" agrees.
            if(battleResult is null && isWin) {
                battleResult = await BattleHelper.QueryBattle(battleType, role.Player, args);
                if (!ErrType.IsSuccess(battleResult))
				{
                    return battleResult;
				}
			}
            if(isWin) isWin = battleResult.QueryBoolean("iswin");
            //清理一下战斗数据
            role.Player.RemoveBattle(battleType);
            //构建结果
            DData response = new DData();
            // ProgValue3 is set to today's start time on every settlement, win or loss.
            rift.ProgValue3 = DateMgr.Game.GetDayStartTime();
            long step = rift.ProgValue;
            // Only wins above the highest cleared level, ProgValue, change progress or rank.
            // Replaying level 5 with ProgValue 7 changes neither.
            if (isWin && step < level)
            {
                rift.ProgValue = level;
                //排名数据
                IThemeRankHandler handler = SingleComponent<ThemeComponent>.Instance.GetRankHandler(rift.ID);
                //第一通的时间掩码生成用期数起始时间
                long rankDate = rift.GetStepTime();
                int oldRank = await handler.QueryIndexAsync(role.Guid, rankDate);
                await handler.TryInsertAsync(role, rift.ProgValue, rankDate);
                int newRank = await handler.QueryIndexAsync(role.Guid, rankDate);
                // An old index of 0 counts as not yet ranked, so "rank1" gets the new position.
                // Otherwise "rank2" gets the places gained; moving from 12 to 9 gives 3.
                if (oldRank == 0)
                {
                    response.Set("rank1", newRank);
                }
                else if (newRank < oldRank)
                {
                    response.Set("rank2", oldRank - newRank);
                }
            }
            if (playerTeam != null && Define.CheckTeam)
            {
                response.Set("team", playerTeam);
                response.Set("sver", BattleMgr.FVersion);
            }
            return response;
        }
    }
}
