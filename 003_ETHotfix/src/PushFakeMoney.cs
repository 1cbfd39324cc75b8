/*
 * Push handler that gives a role the requested fake money, tagged GM; a missing, zero or negative
 * num does nothing.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class PushFakeMoney : IPushHandler
    {
        public override string Name => "PushFakeMoney";

        public override async ETTask Run(Role role, DData args)
        {
            int num = args.QueryInt("num", 0);
            if (num > 0) role.AddFakeMoney(num, "GM");
            await ETTask.CompletedTask;
        }
    }
}
