/*
 * Handles a one-way message that passes account and uid as a long to
 * AccountServerComponentSystem.ReportLogout; Process returns no reply data.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class MSG_G2A_REPORT_LOGOUT : AInnerMessage
	{
		public override ushort MsgID => 2003;
		
		protected override async ETTask Process(DData args)
		{
			await AccountServerComponentSystem.ReportLogout(SingleComponent<AccountServerComponent>.Instance, args.QueryString("account"), args.QueryLong("uid"));
		}
	}
}
