/*
 * Screens a battle check request, then hands it to the singleton BattleServerComponent, which
 * either queues it without waiting or awaits its result.
 */
using System;
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
    public class CMD_G2B_BATTLE_CHECK : AInnerCommand
    {
		public override ushort MsgID => 8001;

		public override async ETTask<DData> Handle(DData args)
		{
			// This check runs before the server-state check. A missing BattleMgr or BattleProcess,
			// or IsCheckBattle() returning true, answers Battle_Maintain; the ?. stops a null
			// instance from throwing.
			if (SingleEntity<BattleMgr>.Instance?.BattleProcess == null || SingleEntity<BattleMgr>.Instance.BattleProcess.IsCheckBattle())
			{
				return ResponseUtil.CommonError("Battle_Maintain");
			}
			if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
			{
				return ResponseUtil.CommonError("Server_Maintain");
			}
			var checkKind = (BattleCheckKind)args.QueryInt("checkKind");
			DData res = null;
			switch (checkKind)
			{
				case BattleCheckKind.Lazy:
					SingleComponent<BattleServerComponent>.Instance.Enqueue(args);
					res = ResponseUtil.Success;
					break;
				case BattleCheckKind.Battle:
				case BattleCheckKind.Direct:
					 res = await SingleComponent<BattleServerComponent>.Instance.EnqueueTask(args);
					break;
			}
			// This branch is reached when checkKind has an unknown value or EnqueueTask replies
			// with null.
			if (res == null)
			{
				return ResponseUtil.CommonError("Battle_Error");
			}
			return res;
		}
    }
}
