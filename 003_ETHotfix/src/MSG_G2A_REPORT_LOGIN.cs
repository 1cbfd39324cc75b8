/*
 * Handles a one-way message that passes account, uid as a long and dist as an int to
 * AccountServerComponentSystem.ReportLogin; it returns nothing.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class MSG_G2A_REPORT_LOGIN : AInnerMessage
	{
		public override ushort MsgID => 2002;
		
		protected override async ETTask Process(DData args)
		{
			await AccountServerComponentSystem.ReportLogin(SingleComponent<AccountServerComponent>.Instance, args.QueryString("account"), args.QueryLong("uid"), args.QueryInt("dist"));
		}
	}
}
