/*
 * Recruits one hero from a trial pub node. The pub's hero list is walked until the position
 * matches the requested index. That unit is added with the listed quality; for a Person unit, its
 * level is set and it is linked to the pub node, which is marked used. An index past the list
 * still returns success with nothing changed.
 */
using System;
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_GET_HERO)]
	public class CMD_TRIAL_GET_HERO:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_GET_HERO; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int nodeId = args.QueryInt("nodeId");
            int index = args.QueryInt("index");

            if(!TrialNodeConfigCategory.Instance.IsCanGoto(nodeId, player))
            {
                return ResponseUtil.CommonError(ErrorCode.Data_Error);
            }

            // Fetches or creates the pub node so the recruit can be recorded on it.
            TrialNodeEns pubNode = player.Trial.CheckFirstExecution(player, nodeId, (int)TrialNodeType.Pub) as TrialNodeEns;

            DData heros = player.Trial.GetPubHerosEx(nodeId, player);

            int j = 0;
            // The index is the entry's position in the list's enumeration order, and keys are unit
            // config ids.
            foreach (KeyValuePair<string, object> kv in heros)
            {
                if (j == index)
                {
                    int unitId = int.Parse(kv.Key);
                    if(UnitConfigCategory.Instance.Get(unitId) == null)
                    {
                        return ResponseUtil.CommonError(ErrorCode.Data_Error);
                    }
                    long iid = 0;
                    // The iid is filled through ref by AddSpecialUnit; Qu from the pub entry sets
                    // the quality.
                    player.AddSpecialUnit(ref iid, unitId, LogFrom.Trial, (int)UnitEnsType.Trial, 1, (kv.Value as DData).QueryInt("Qu"));
                    UnitEns unit1 = player.GetUnit(iid);
                    if (unit1 == null)
                    {
                        break;
                    }
                    // Units that are not Person break out before the node is marked, so the pub
                    // stays usable.
                    if (unit1.Type != (int)UnitType.Person)
                    {
                        break;
                    }
                    unit1.Level = (kv.Value as DData).QueryInt("Lv");
                    (pubNode as TrialPubNodeEns).UnitIId = unit1.IID;
                    pubNode.IsStart = true;
                    player.Trial.InStand = nodeId;
                    TA.LogTrial(player.Role, TrialTAType.NodeFlag, "1");
                    break;
                }
                j++;
            }


            return ResponseUtil.Success;
        }
    }
}
