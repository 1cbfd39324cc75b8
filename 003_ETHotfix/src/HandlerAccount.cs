/*
 * Handles the account server's client RPCs for real-name binding, login and registration. Each
 * handler returns Server_Maintain while ServerStateComponent reports a non-normal state. Otherwise
 * it calls the matching AccountServerComponent method, writes the result's string form into
 * response.Message, and calls reply once.
 */
using ETModel;
using System.Text.RegularExpressions;

namespace ETHotfix
{
    [MessageHandler(AppType.AccountServer)]
    public class C2A_AuthRealNameHandler : AMRpcHandler<C2A_AuthRealName, A2C_AuthRealName>
    {
        protected override async ETTask Run(Session session, C2A_AuthRealName request, A2C_AuthRealName response, System.Action reply)
        {
            DData result;
            if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
            {
                result = ResponseUtil.CommonError("Server_Maintain");
            }
            else
            {
                result = await SingleComponent<AccountServerComponent>.Instance.AuthRealName(request.Account, request.UserId, request.Token, request.IDCard, request.Name);
            }
            response.Message = result.ToString();
            reply();
        }
    }

    [MessageHandler(AppType.AccountServer)]
    public class C2A_LoginAccountHandler : AMRpcHandler<C2A_Login, A2C_Login>
    {
        protected override async ETTask Run(Session session, C2A_Login request, A2C_Login response, System.Action reply)
        {
            DData result;
            if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
            {
                result = ResponseUtil.CommonError("Server_Maintain");
            }
            else
            {
                result = await SingleComponent<AccountServerComponent>.Instance.Login(request.Account, request.Password);
            }
            response.Message = result.ToString();
            reply();
        }
	}

    [MessageHandler(AppType.AccountServer)]
    public class C2A_RegisterHandler : AMRpcHandler<C2A_Register, A2C_Register>
    {
        protected override async ETTask Run(Session session, C2A_Register request, A2C_Register response, System.Action reply)
        {
            DData result;
            if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
            {
                result = ResponseUtil.CommonError("Server_Maintain");
            }
            else
            {
                var account = request.Account;
                // Accounts must be 6 to 12 ASCII letters or digits. \z anchors at the very end, so
                // a trailing newline fails where $ would let it through. Example: "player01"
                // passes, while "abc12" (five characters) and "user_01" fail.
                if (account.Length < 6 || account.Length > 12 || !Regex.IsMatch(account, @"^([a-zA-Z0-9]+)\z"))
                {
                    result = ResponseUtil.CommonError("User_Create_Wrongful");
                }
                else
                {
                    var password = request.Password;
                    // The password only has to be non-empty; Register passes it on as given.
                    if (string.IsNullOrEmpty(password))
                    {
                        result = ResponseUtil.CommonError("User_Create_Wrongful");
                    }
                    else
                    {
                        // Register still refuses the built-in GM name, which meets this format.
                        result = await SingleComponent<AccountServerComponent>.Instance.Register(account, password);
                    }
                }
            }
            response.Message = result.ToString();
            reply();
        }
    }
}
