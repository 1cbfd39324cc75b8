/*
 * Handles a one-way message: it reads account as a string and amount as an int, awaits
 * AccountServerComponentSystem.ReportCharge and produces no reply data.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class MSG_G2A_REPORT_CHARGE : AInnerMessage
	{
		public override ushort MsgID => 2004;
		
		protected override async ETTask Process(DData args)
		{
			await AccountServerComponentSystem.ReportCharge(SingleComponent<AccountServerComponent>.Instance, args.QueryString("account"), args.QueryInt("amount"));
		}
	}
}
