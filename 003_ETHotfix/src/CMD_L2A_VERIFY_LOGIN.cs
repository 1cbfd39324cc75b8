/*
 * Pulls account, userId and token from the query fields, awaits
 * AccountServerComponentSystem.VerifyLogin on the singleton AccountServerComponent and returns its
 * result.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
	/// <summary>
	/// 验证账号登录信息
	/// </summary>
	public class CMD_L2A_VERIFY_LOGIN : AInnerCommand
	{
		public override ushort MsgID => 2001;

		public override async ETTask<DData> Handle(DData args)
		{
			return await AccountServerComponentSystem.VerifyLogin(SingleComponent<AccountServerComponent>.Instance, args.QueryString("account"), args.QueryString("userId"), args.QueryString("token"));
		}
	}
}
