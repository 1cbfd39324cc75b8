/*
 * Handles a trial altar node by restoring one hero's HpP to 100. A random dead hero is revived if
 * any hero is at zero; otherwise the hero with the lowest HpP is topped up. The node can only be
 * used once, and the response tells which hero was chosen and how.
 */
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_ALTAR)]
	public class CMD_TRIAL_ALTAR:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_ALTAR; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int nodeId = args.QueryInt("nodeId");
            DData response = new DData();
            // The node must be reachable from the player's current position.
            if (!TrialNodeConfigCategory.Instance.IsCanGoto(nodeId, player))
            {
                return ResponseUtil.CommonError(ErrorCode.Trial_Unreachable);
            }

            // The node is fetched or created with the CampFire node type, and its IsStart flag
            // makes the altar single-use.
            TrialNodeEns altarNode = player.Trial.CheckFirstExecution(player, nodeId, (int)TrialNodeType.CampFire) as TrialNodeEns;
            if(altarNode.IsStart)
            {
                return ResponseUtil.CommonError(ErrorCode.Trial_Altar_Over);
            }

            DData data = player.Trial.PlayerData;

            List<string> deadHeros = new List<string>();
            // Despite its name, this ends up holding the hero with the lowest HpP, as the
            // comparison below shows.
            DData maxHpHero = null;
            string maxHpIid = string.Empty;
            // Each entry is a hero iid mapped to its data. Heroes with HpP 0 or less are collected
            // as dead. The first entry seeds the minimum, and only strictly lower HpP replaces it,
            // so ties keep the earlier hero. For example, 80, 30, 60 gives 30.
            foreach (KeyValuePair<string, object> kv in data)
            {
                int hp = (kv.Value as DData).QueryInt("HpP");
                if (hp <= 0)
                {
                    deadHeros.Add(kv.Key);
                }

                if(maxHpHero == null)
                {
                    maxHpHero = kv.Value as DData;
                    maxHpIid = kv.Key; 
                    continue;
                }
                if(hp < maxHpHero.QueryInt("HpP"))
                {
                    maxHpHero = kv.Value as DData;
                    maxHpIid = kv.Key;
                    continue;
                }
            }

            // Reviving takes priority over restoring; if there are no heroes at all, the response
            // carries no result.
            if (deadHeros.Count != 0)
            {
                // The seed is RandomSeed + nodeId + InStorey * 100, so the same node on the same
                // storey always picks the same dead hero. For example, 1000 + 4 + 2*100 = 1204.
                using (RandomX random = RandomX.Get(player.Trial.RandomSeed + nodeId  + player.Trial.InStorey * 100))
                {
                    string deadIid = random.SelectItem(deadHeros);
                    DData deadHero = data.QueryData(deadIid);
                    if(deadHero != null)
                    {
                        response.Set("result", "revive");
                        response.Set("iid", deadIid);
                        deadHero.SetInt("HpP", 100);
                    }
                }
            }
            else if(maxHpHero != null)
            {
                response.Set("result", "restore");
                response.Set("iid", maxHpIid);
                maxHpHero.SetInt("HpP", 100);
            }
            // Writes the edited data back through the PlayerData setter, as the other trial
            // handlers do after in-place edits.
            player.Trial.PlayerData = data;
            altarNode.IsStart = true;
            player.Trial.InStand = nodeId;
            TA.LogTrial(player.Role, TrialTAType.NodeFlag, "1");
            return response;
        }
    }
}
