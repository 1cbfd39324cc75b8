/*
 * Handles the game-server side of requests to the center server about role names and gift codes.
 * Name changes and name/GUID lookups each send one InnerCommand to AppType.CenterServer and read
 * the reply. Gift codes split two ways. Share codes, found in GiftCodeConfigCategory, are checked
 * and redeemed locally by ExchangeShareCode. Other codes are redeemed by the center server, and
 * the reward config is chosen from the type it returns. Channel codes always go to the center
 * server first, and only then do share codes run the local checks.
 */
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
    public static class DataCenterSystem
    {
        /// <summary>
        /// 尝试修改角色名, Guid是角色的唯一ID
        /// </summary>
        /// <param name="self"></param>
        /// <param name="guid"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static async ETTask<DData> TrySetName(this DataCenterComponent self, string guid, string name)
        {
            var ret = await InnerCommand.Send(AppType.CenterServer, ErrCode.IC_SetName, new DData("guid", guid, "name", name));

            // The name is reported to TA only after the center server accepts it; the reply is
            // returned unchanged either way.
            if (ErrType.IsSuccess(ret))
            {
                TA.SetName(guid, name);
            }

            return ret;
        }
        /// <summary>
        /// 根据unique Guid查询一个玩家名字
        /// </summary>
        /// <param name="self"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static async ETTask<string> GetNameByGuid(this DataCenterComponent self, string guid)
        {
            var ret = await InnerCommand.Send(AppType.CenterServer, ErrCode.IC_GetGuidByName, new DData("guid", guid));
            // Any failed reply yields null, so callers cannot tell a missing role from a failed
            // request.
            if (!ErrType.IsSuccess(ret))
            {
                return null;
            }
            return ret.QueryString("result");
        }
        /// <summary>
        /// 根据Name查询一个玩家的GUID
        /// </summary>
        /// <param name="self"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static async ETTask<string> GetGuidByName(this DataCenterComponent self, string name)
        {
            var ret = await InnerCommand.Send(AppType.CenterServer, ErrCode.IC_GetGuidByName, new DData("name", name));
            if (!ErrType.IsSuccess(ret))
            {
                return null;
            }
            return ret.QueryString("result");
        }
        /// <summary>
        /// 尝试兑换一个礼包码
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static async ETTask<DData> TryExchangeCode(this DataCenterComponent self, Role role, string code)
        {
            // A code that matches a share-code config is handled entirely locally and never
            // reaches the center server.
            var shareCode = GiftCodeConfigCategory.Instance.GetShareCode(code);
            if (shareCode != null)
            {
                return self.ExchangeShareCode(role, shareCode, code);
            }
            // Non-share codes must be exactly 12 characters; anything else is rejected before any
            // request is sent.
            if (code.Length != 12)
            {
                return ResponseUtil.CommonError("Code_Invalid");
            }
            var reqArgs = new DData(5);
            reqArgs.Set("guid", role.Guid);
            reqArgs.Set("code", code);
            reqArgs.Set("channel", role.Player.ChannelId);
            reqArgs.Set("time", DateMgr.Game.Now);
            reqArgs.Set("group", App.GetConfig<GameServerConfig>().Group);
            //请求数据中心激活兑换码
            var ret = await InnerCommand.Send(AppType.CenterServer, ErrCode.IC_ExchangeGiftCode, reqArgs);
            if (!ErrType.IsSuccess(ret))
            {
                return ret;
            }
            // The center server's reply carries the gift type. A missing type reads as 0, and a
            // type with no local config gives Code_Invalid.
            var config = GiftCodeConfigCategory.Instance.Get(ret.QueryInt("type", 0));
            if (config == null)
            {
                return ResponseUtil.CommonError("Code_Invalid");
            }
            // Rewards are granted first, then the redemption counter is bumped and the TA log is
            // written.
            role.GiveBonus(config.GetBonusInfos(), "兑换码", 0);
            role.SerProfile.GiftCodeTimes++;
            TA.LogGiftCode(role, code, config.Id);
            return ResponseUtil.Success;
        }
        /// <summary>
        /// 尝试兑换一个三方礼包码
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static async ETTask<DData> TryExchangeChannelCode(this DataCenterComponent self, Role role, string code)
        {
            var shareCode = GiftCodeConfigCategory.Instance.GetShareCode(code);
            // Share status is decided locally and sent as the share flag, but the center server is
            // asked in both cases.
            var isShare = shareCode != null;

            var reqArgs = new DData(5);
            reqArgs.Set("account", role.Player.AccountR);
            reqArgs.Set("code", code);
            reqArgs.Set("server_id", role.DistId);
            reqArgs.Set("guid", role.Guid);
            reqArgs.Set("channel", role.Player.ChannelId);
            reqArgs.Set("time", DateMgr.Game.Now);
            reqArgs.Set("group", App.GetConfig<GameServerConfig>().Group);
            reqArgs.Set("share", isShare);
            //请求数据中心激活兑换码
            var ret = await InnerCommand.Send(AppType.CenterServer, ErrCode.IC_ExchangeChannelCode, reqArgs);
            if (!ErrType.IsSuccess(ret))
            {
                return ret;
            }
            // Share codes then pass the local share-code checks with giveBonus false, so no
            // rewards are granted here; other channel codes are logged with config id 0.
            if (isShare)
            {
                return self.ExchangeShareCode(role, shareCode, code, false);
            }
            else
            {
                role.SerProfile.GiftCodeTimes++;
                TA.LogGiftCode(role, code, 0);
                return ResponseUtil.Success;
            }
        }
        /// <summary>
        /// 尝试兑换一个共享礼包码
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="config"></param>
        /// <param name="code"></param>
        /// <param name="giveBonus"></param>
        /// <returns></returns>
        private static DData ExchangeShareCode(this DataCenterComponent self, Role role, GiftCodeConfig config, string code, bool giveBonus = true)
        {
            // A role can redeem each share-code config id only once, whatever the exact code
            // string; this is checked before the code itself.
            if (role.SerProfile.IsShareCoded(config.Id))
            {
                return ResponseUtil.CommonError("Code_Type_Exchanged");
            }
            if (!config.IsValidShareCode(code))
            {
                return ResponseUtil.CommonError("Code_Invalid");
            }
            var now = DateMgr.Game.Now;
            var startTime = config.GetStartTime();
            // A start or end time of 0 means that bound is not set; otherwise both bounds are
            // inclusive, so a redemption exactly at the end time is still accepted.
            if (startTime > 0 && now < startTime)
            {
                return ResponseUtil.CommonError("Code_Invalid");
            }
            var endTime = config.GetEndTime();
            if (endTime > 0 && endTime < now)
            {
                return ResponseUtil.CommonError("Code_Invalid");
            }
            var groups = config.GetGroups();
            // A null or empty group list allows every server. Otherwise the server group's string
            // form must equal one entry, so group 3 matches only the string "3".
            if (groups != null && groups.Length > 0)
            {
                var grp = App.GetConfig<GameServerConfig>().Group;
                var grpStr = grp.ToString();
                var validGrp = false;
                foreach (var g in groups)
                {
                    if (grpStr == g)
                    {
                        validGrp = true;
                        break;
                    }
                }
                if (!validGrp)
                {
                    return ResponseUtil.CommonError("Code_Invalid");
                }
            }
            // The code is marked used and counted before any bonus is given, and this happens even
            // when giveBonus is false.
            role.SerProfile.SetShareCoded(config.Id, true);
            role.SerProfile.GiftCodeTimes++;
            TA.LogGiftCode(role, code, config.Id);
            if (giveBonus)
            {
                role.GiveBonus(config.GetBonusInfos(), "兑换码", 0);
            }
            return ResponseUtil.Success;
        }
    }
}
