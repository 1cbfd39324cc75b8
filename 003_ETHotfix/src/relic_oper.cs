/*
 * Handles relic GM commands for one player by dispatching on "type". The optional "num" argument
 * is the amount for the key and core grants, and the progress value for setrelicprog. Success is
 * returned for every type.
 */
using ETModel;

namespace ETHotfix
{
    public class relic_oper : IGMCommand
    {
        public override async ETTask<DData> Handle(Player player, DData args)
        {
            var num = args.QueryInt("num");
            var type = args.QueryString("type");
            switch (type)
            {
                case "addrelickey":
                    // A missing, zero or negative "num" grants 100 instead.
                    player.GiveBonus(1033, num > 0 ? num : 100, "GM");
                    break;
                case "addreliccore":
                    player.GiveBonus(1034, num > 0 ? num : 100, "GM");
                    break;
                case "relicupdateweekly":
                    player.Relics.UpdateWeekly();
                    break;
                case "setrelicprog":
                    player.Role.SetRelicProg(num);
                    break;
                case "addrelicenergy":
                    foreach (RelicEns value in player.Relics.Values)
                    {
                        // Adds 500 energy to each relic the player holds, with no cap applied
                        // here.
                        value.Energy += 500;
                    }
                    break;
                case "resetrelic":
                    // Relics are cleared and progress reset to 0 before UpdateWeekly runs, so the
                    // weekly refresh starts from an empty state.
                    player.Relics.Clear();
                    player.Role.SetRelicProg(0);
                    player.Relics.UpdateWeekly();
                    break;
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
