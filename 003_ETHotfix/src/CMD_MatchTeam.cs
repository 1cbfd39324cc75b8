/*
 * Read-only lookups into the singleton MatchTeamComponent, keyed by team index strings such as
 * those the maze stores in a node's TeamIndex. One handler returns the entity record, one a single
 * team, and one a list of teams for a list of indexes. Only the list lookup reports an error, when
 * it finds nothing.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class CMD_MATCHTEAM_GET : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MATCHTEAM_GET;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
            string index = args.QueryString("index");

            MatchTeamEntity entity = MathTeamSystem.Get(SingleComponent<MatchTeamComponent>.Instance, index);

            DData ret = new DData();
            // An unknown index gives a null entity in the response rather than an error.
            ret.Set("entity", entity?.GetDData());

            return ret;
        }
    }

    public class CMD_MATCHTEAM_GETTEAM : RoleCommand
    {
        public override ushort GetMsgID() => (int)Command_Protocol.CMD_MATCHTEAM_GETTEAM;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            string index = args.QueryString("index");

            DData team = MathTeamSystem.GetTeam(SingleComponent<MatchTeamComponent>.Instance, index);

            DData ret = new DData();
            ret.SetData("team", team);

            return ret;
        }
    }

    public class CMD_MATCHTEAM_GETTEAMS : RoleCommand
    {
        public override ushort GetMsgID() => (int)Command_Protocol.CMD_MATCHTEAM_GETTEAMS;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            List<string> indexs = args.QueryStringList("indexs");

            List<DData> teams = MathTeamSystem.GetTeams(SingleComponent<MatchTeamComponent>.Instance, indexs);
            // Unlike the single lookups, a null or empty result becomes an error with an empty
            // code.
            if(null == teams || teams.Count <= 0)
				return ResponseUtil.CommonError("");

            DData ret = new DData();
            ret.Set("teams", teams);

            return ret;
        }
    }
}
