/*
 * Push handler that applies the results of a finished dice-map match to the role. It records the
 * opponent's guid and merges the p1 data into EventOccupationData. It adds the p2 values to
 * GuardenBonus, clears the guardians listed in p3 on the current level, and records an arrest when
 * p4 is set. Each collection is created on first use.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class ZoneDiceMapMatchFinish : IPushHandler
    {
        public override string Name => "ZoneDiceMapMatchFinish";
        public override async ETTask Run(Role role, DData args)
        {
            var guid = args.QueryString("guid");

            var data = args.QueryData("p1");
            var occuData = args.QueryData("p2");
            var putGuardens = args.QueryIntList("p3", false);
            var arrested = args.QueryBoolean("p4");

            if (role.DiceMapInfo.EnemyList == null)
            {
                role.DiceMapInfo.EnemyList = new List<string>();
            }

            // The guid is added once. The list is then reassigned to itself so the DiceMapInfo
            // setter sees the change.
            if (!role.DiceMapInfo.EnemyList.Contains(guid))
            {
                role.DiceMapInfo.EnemyList.Add(guid);
                role.DiceMapInfo.EnemyList = role.DiceMapInfo.EnemyList;
            }

            if (data != null && data.Count > 0)
            {
                if (role.DiceMapInfo.EventOccupationData == null)
                {
                    role.DiceMapInfo.EventOccupationData = new DData();
                }

                foreach (var one in data)
                {
                    // Keys already present keep their old value, so the first value received for
                    // an index wins.
                    if (!role.DiceMapInfo.EventOccupationData.ContainsKey(one.Key))
                    {
                        role.DiceMapInfo.EventOccupationData.Set(one.Key, one.Value);
                    }
                }

                role.DiceMapInfo.EventOccupationData = role.DiceMapInfo.EventOccupationData;
            }

            if (occuData != null && occuData.Count > 0)
            {
                if (role.DiceMapInfo.GuardenBonus == null)
                {
                    role.DiceMapInfo.GuardenBonus = new DData();
                }

                foreach (var one in occuData)
                {
                    // Values are cast to int and added to any running total for the same key.
                    role.DiceMapInfo.GuardenBonus.AddInt(one.Key, (int)one.Value);
                }
            }

            if (putGuardens != null && putGuardens.Count > 0)
            {
                for (int i = 0; i < putGuardens.Count; i++)
                {
                    int index = putGuardens[i];
                    // The p3 indices are looked up on the role's current level. Only nodes still
                    // marked PutGuarden are reset to Nothing.
                    DiceMapNodeEns nodeInfo = role.DiceMapNodeContainer.GetNode(role.DiceMapInfo.Level, index);
                    if (nodeInfo != null && nodeInfo.RandomEvent == (int)EventType.PutGuarden)
                    {
                        nodeInfo.RandomEvent = (int)EventType.Nothing;
                    }
                }
            }

            if (arrested)
            {
                // p4 adds the guid to ArrestedList, creating the list first if it is null.
                role.DiceMapInfo.ArrestedList ??= new List<string>();

                if (!role.DiceMapInfo.Contains(guid))
                {
                    role.DiceMapInfo.ArrestedList.Add(guid);
                    role.DiceMapInfo.ArrestedList = role.DiceMapInfo.ArrestedList;
                }
            }

            // Nothing is awaited; the completed task only satisfies the async signature.
            await ETTask.CompletedTask;
        }
    }
}
