/*
 * Serves account registration, login, real-name binding and login verification, plus the online
 * and charge reports used for anti-addiction tracking, all as extension methods on
 * AccountServerComponent. Both registration paths write a record directly to the Redis ACCOUNT
 * store. The other paths read and update users through the AccountUserComponent cache, using
 * GetOrLoad and then FlushAsync. Outside stress mode, AuthRealName and VerifyLoginNone check a
 * userId and token through CheckToken, and those values come from a successful Login. Failures
 * come back as ResponseUtil.CommonError results carrying a message key, and exceptions in the
 * request paths are logged and turned into Server_Error.
 */
using ETModel;
using System;
using System.Text.RegularExpressions;

namespace ETHotfix
{
    public static class AccountServerComponentSystem
    {
        private static string SIGN_KEY => App.Options.Settings.SignKey;
        /// <summary>
        /// Token lifetime in seconds: 3 × 24 × 3600 = 259200, three days. Login measures it from
        /// the last login time, not from when the token was made.
        /// </summary>
        private const int TOKEN_TIME = 3 * 24 * 3600;

        /// <summary>
        /// Built-in GM account that Login handles in memory only. Register refuses its name, and
        /// its password is the configured sign key, which is also the key passed to every
        /// MakeChecksum call here.
        /// </summary>
        private const string ROOT = "syroot";
        private const string ROOT_ID = "5B5fUQEd8uw";
        private static string ROOT_KEY => SIGN_KEY;

        /// <summary>
        /// Fixed appId and channelId written into every user that BuildUser creates.
        /// </summary>
        private const int APP_ID = 0;
        private const int CHANNEL = 999;

        public static async ETTask<DData> Register(this AccountServerComponent self, string account, string password)
        {
            try
            {
                // The built-in name has to be refused here because "syroot" is six alphanumeric
                // characters and so passes the handler's format check.
                if (account == ROOT)
                {
                    return ResponseUtil.CommonError("User_Create_Wrongful");
                }

                var hashId = ChannelHelper.FormatAccount(account, 0);
                // Writing only the account field, and only if the hash is absent, acts as the
                // claim on the name. When two registrations race, only one gets true and goes on
                // to write the full record, and the other gets User_Account_Registed.
                if (!await Redis.ACCOUNT.SetHashIfNotExistsAsync(hashId, "account", Redis.Serialize(account)))
                {
                    return ResponseUtil.CommonError("User_Account_Registed");
                }

                await self.DoRegister(hashId, account, password);
            }
            catch (System.Exception e)
            {
                Log.Error(e);
                return ResponseUtil.CommonError("Server_Error");
            }
            return ResponseUtil.Success;
        }

        private static async ETTask DoRegister(this AccountServerComponent self, string hashId, string account, string password, string idCard = null, string name = null, bool isGm = false)
        {
            // The userId is a fresh IdGenerater id formatted by RadixHelper.UID. The identity
            // fields are added only when idCard is non-empty, and in that case name is stored even
            // if it is null.
            var args = BuildUser(account, password, RadixHelper.UID(IdGenerater.GenerateId()), isGm);

            if (!string.IsNullOrEmpty(idCard))
            {
                args.Set("idCard", idCard);
                args.Set("rname", name);
            }

            await Redis.ACCOUNT.SafeSaveDDataAsync(hashId, args);
        }

        //生成user数据
        private static DData BuildUser(string account, string password, string userId, bool isGm)
        {
            // Used for registration, the built-in GM user and stress-mode logins, so every user
            // record starts with the same seven fields. createTime is the game clock's current
            // time.
            var user = new DData();
            user.Set("account", account);
            user.Set("password", password);
            user.Set("userId", userId);

            user.Set("appId", APP_ID);
            user.Set("channelId", CHANNEL);
            user.Set("createTime", DateMgr.Game.Now);

            user.Set("isGm", isGm);

            return user;
        }

        private static DData GetRootUser()
        {
            // The GM user gets the fixed ROOT_ID as its userId and carries no token. It is wrapped
            // under "user" like the other Login results.
            var data = BuildUser(ROOT, ROOT_KEY, ROOT_ID, true);
            return new DData("user", data);
        }

        //登录帐号
        public static async ETTask<DData> Login(this AccountServerComponent self, string account, string password)
        {
            // In stress mode no storage is touched. The account name doubles as the userId, and
            // the token is a checksum of the account with the fixed salt "stress", so repeated
            // logins get the same token.
            if (App.Options.IsStressMode)
            {
                var args = BuildUser(account, password, account, false);
                args.Set("token", Security.MakeChecksum(account, ROOT_KEY, "stress"));
                args.Set("tokent", DateMgr.Game.Now);
                return new DData("user", args);
            }

            try
            {
                // The GM account matches only when both name and password are equal. A wrong
                // password falls through to the normal lookup of the formatted key.
                if (account == ROOT && password == ROOT_KEY)
                {
                    return GetRootUser();
                }

                var hashId = ChannelHelper.FormatAccount(account, 0);
                var user = await SingleComponent<AccountUserComponent>.Instance.GetOrLoad(hashId);
                if (user == null)
                {
                    return ResponseUtil.CommonError("User_Account_Null");
                }
                if (password != user.Password)
                {
                    return ResponseUtil.CommonError("User_Password_Wrong");
                }

                int now = DateMgr.Game.Now;
                // A token is reused while logins stay within three days of each other, because
                // TokenTime is refreshed on every successful login. Example: with TokenTime 1000
                // and now 260201, 1000 + 259200 = 260200 < 260201, so a new random checksum
                // replaces the token; at now 260200 the old token is kept.
                if (user.TokenTime + TOKEN_TIME < now)
                {
                    user.Token = Security.MakeChecksum(user.UserId, ROOT_KEY, RandomX.RandInt64());
                }
                user.TokenTime = now;

                // Flushing before the reply is built persists the token that AuthRealName and
                // VerifyLoginNone compare against.
                await SingleComponent<AccountUserComponent>.Instance.FlushAsync(user);

                var data = new DData();
                data.Set("user", user.GetReadOnlyData());
                // auth tells the client whether anti-addiction is enabled, and is sent alongside
                // the read-only user data.
                data.Set("auth", App.EnableAntiAddiction);
                return data;
            }
            catch (System.Exception e)
            {
                Log.Error(e);
                return ResponseUtil.CommonError("Server_Error");
            }
        }

        //实名认证
        public static async ETTask<DData> AuthRealName(this AccountServerComponent self, string account, string userId, string token, string idCard, string name)
        {
            try
            {
                // The raw account is formatted the same way Login formats it. The userId and token
                // from that login are then required before any identity data is accepted.
                var hashId = ChannelHelper.FormatAccount(account, 0);
                var user = await SingleComponent<AccountUserComponent>.Instance.GetOrLoad(hashId);
                if (user == null)
                {
                    return ResponseUtil.CommonError("User_Account_Null");
                }

                string errMsg = CheckToken(user, userId, token);
                if (errMsg != null)
                {
                    return ResponseUtil.CommonError(errMsg);
                }

                if (!IDCardInfo.IsValid(idCard))
                {
                    return ResponseUtil.CommonError("Anti_IDCard_CheckFailed");
                }

                // The name must be at least two characters long, start and end with a character in
                // U+4E00–U+9FA5, and may contain '·' in between. For example "张三" and "张·三" pass,
                // while "张" and "·张三" fail.
                if (!Regex.IsMatch(name, "^[\u4E00-\u9FA5][\u4E00-\u9FA5|·]*[\u4E00-\u9FA5]$"))
                {
                    return ResponseUtil.CommonError("Anti_Name_CheckFailed");
                }

                // The identity fields are written only after both checks pass, and are then
                // flushed to storage.
                user.IDCard = idCard;
                user.RealName = name;
                await SingleComponent<AccountUserComponent>.Instance.FlushAsync(user);
            }
            catch (System.Exception e)
            {
                Log.Error(e);
                return ResponseUtil.CommonError("Server_Error");
            }
            return ResponseUtil.Success;
        }

        //验证用户
        public static async ETTask<DData> VerifyLogin(this AccountServerComponent self, string gameAccount, string userId, string token)
        {
            // ChannelHelper.GetChannelType classifies the game account. Only GameChannel.None
            // accounts are verified here; any other channel returns Success with no user payload.
            var channel = ChannelHelper.GetChannelType(gameAccount);
            if (channel == GameChannel.None)
            {
                return await self.VerifyLoginNone(gameAccount, userId, token);
            }
            else
            {
                return ResponseUtil.Success;
            }
        }

        //验证非渠道用户
        private static async ETTask<DData> VerifyLoginNone(this AccountServerComponent self, string account, string userId, string token)
        {
            // Stress mode returns just the account and userId without loading anything, matching
            // the stress-mode Login.
            if (App.Options.IsStressMode)
            {
                var user = new DData("account", account, "userId", userId);
                return new DData("user", user);
            }

            try
            {
                // The account is used directly as the cache key, without going through
                // ChannelHelper.FormatAccount.
                var user = await SingleComponent<AccountUserComponent>.Instance.GetOrLoad(account);
                if (user == null)
                {
                    return ResponseUtil.CommonError("User_Account_Null");
                }

                // Checks run in order: the token first, then anti-addiction against the start of
                // the current game day. The first error key found is returned.
                string errMsg = CheckToken(user, userId, token);
                if (errMsg != null)
                {
                    return ResponseUtil.CommonError(errMsg);
                }

                errMsg = AntiAddictionSystem.CheckAntiAddiction(SingleComponent<AntiAddictionComponent>.Instance, user, DateMgr.Game.GetDayStartTime());
                if (errMsg != null)
                {
                    return ResponseUtil.CommonError(errMsg);
                }

                return new DData("user", user.ExportForUser());
            }
            catch (System.Exception e)
            {
                Log.Error(e);
                return ResponseUtil.CommonError("Server_Error");
            }
        }

        /// <summary>
        /// Returns an error message key, or null when both values match. The userId is compared
        /// before the token, so a request with both wrong reports User_Wrong_UserId.
        /// </summary>
        private static string CheckToken(User user, string userId, string token)
        {
            if (userId != user.UserId)
            {
                return "User_Wrong_UserId";
            }
            if (token != user.Token)
            {
                return "User_Wrong_Token";
            }
            return null;
        }

        /// <summary> 玩家上线 </summary>
        public static async ETTask ReportLogin(this AccountServerComponent self, string account, long uid, int distId)
        {
            // Tracking applies only when anti-addiction is on and the user is not an adult; adults
            // return without any write.
            if (App.EnableAntiAddiction)
            {
                var user = await SingleComponent<AccountUserComponent>.Instance.GetOrLoad(account);
                if (!user.IsAdult)  //不是成年玩家执行
                {
                    SingleComponent<AccountUserComponent>.Instance.UpdateOnline(user, DateMgr.Game.Now);
                    // If the account is still online under a different player id, the dist it was
                    // on is sent G2M_AccountLogin with the new uid. A repeat report for the same
                    // uid sends nothing.
                    if (user.IsOnline && user.LoginPlayer != uid)
                    {
                        InnerCommand.Post(user.LoginDist, InnerOpcode.G2M_AccountLogin, new DData("uid", uid));
                    }

                    user.LoginDist = distId;
                    user.LoginPlayer = uid;
                    await SingleComponent<AccountUserComponent>.Instance.FlushAsync(user);
                }
            }
        }

        /// <summary>  玩家下线 </summary>
        public static async ETTask ReportLogout(this AccountServerComponent self, string account, long uid)
        {
            if (App.EnableAntiAddiction)
            {
                var user = await SingleComponent<AccountUserComponent>.Instance.GetOrLoad(account);
                if (!user.IsAdult)  //不是成年玩家执行
                {
                    SingleComponent<AccountUserComponent>.Instance.UpdateOnline(user, DateMgr.Game.Now);
                    // The session fields are cleared only when the uid matches. A late logout from
                    // an older player therefore does not wipe a newer login recorded by
                    // ReportLogin.
                    if (user.LoginPlayer == uid)
                    {
                        user.LoginDist = 0;
                        user.LoginPlayer = 0;
                    }
                    await SingleComponent<AccountUserComponent>.Instance.FlushAsync(user);
                }
            }
            // Runs whether or not anti-addiction is enabled or the user is an adult, unlike the
            // block above.
            SingleComponent<AccountUserComponent>.Instance.Logout(account);
        }

        #region  GM

        /// <summary> 充值上报 </summary>
        public static async ETTask ReportCharge(this AccountServerComponent self, string account, int amount)
        {
            // Adds amount to a minor's charge record through UpdateCharge and flushes it. Nothing
            // is written for adults or when anti-addiction is off.
            if (App.EnableAntiAddiction)
            {
                var user = await SingleComponent<AccountUserComponent>.Instance.GetOrLoad(account);
                if (!user.IsAdult)  //不是成年玩家执行
                {
                    SingleComponent<AccountUserComponent>.Instance.UpdateCharge(user, amount);
                    await SingleComponent<AccountUserComponent>.Instance.FlushAsync(user);
                }
            }
        }

        //GM注册
        public static async ETTask<DData> GMRegister(this AccountServerComponent self, string account, string password, string idCard, string name)
        {
            try
            {
                var hashId = ChannelHelper.FormatAccount(account, 0);
                // Repeat calls are tolerated. If the name is already claimed, the stored password
                // is compared: an equal one returns Success without changing the record, and a
                // different one returns User_Account_Registed.
                if (!await Redis.ACCOUNT.SetHashIfNotExistsAsync(hashId, "account", Redis.Serialize(account)))
                {
                    string accountPassword = (await Redis.ACCOUNT.LoadDDataAsync(hashId)).QueryString("password");
                    if (accountPassword != password)
                    {
                        return ResponseUtil.CommonError("User_Account_Registed");
                    }
                    return ResponseUtil.Success;
                }

                // New GM accounts are saved with isGm true, plus the identity fields when idCard
                // is non-empty.
                await DoRegister(self, hashId, account, password, idCard, name, true);
            }
            catch (System.Exception e)
            {
                Log.Error(e);
                return ResponseUtil.CommonError("Server_Error");
            }

            return ResponseUtil.Success;
        }

        #endregion
    }
}
