/*
 * Handles ladder GM commands by dispatching on "type". It can set the player's team score, grant
 * ladder items by id with the given "value" as the amount, drop rank 9, or clear yesterday's
 * ladder record. Unknown types do nothing, and success is returned for every type.
 */
using ETModel;

namespace ETHotfix
{
    public class ladder_oper : IGMCommand
    {
        public override ETTask<DData> Handle(Player player, DData args)
        {
            var type = args.QueryString("type");
            switch (type)
            {
                case "set_score":
                {
                    // The role and the raw "value" argument go straight to the ladder component.
                    LadderComponent.Instance.SetTeamScore(player.Role,args.QueryInt("value"));
                    break;
                }
                case "ticket":
                {
                    player.GiveBonus(1217, args.QueryInt("value"), "GM");
                    break;
                }
                case "coin":
                {
                    player.GiveBonus(1006, args.QueryInt("value"), "GM");
                    break;
                }
                case "del":
                {
                    // The rank id and second argument are passed as they are.
                    Api.Rank.Drop(9, 0);
                    break;
                }
                case "resetworship":
                {
                    GameWorld.I.ClearYesterdayLadderRecord();
                    break;
                }
            }
            return ResponseUtil.SuccessTask();
        }
    }
}
