/*
 * Exposes rank queries and worship as client commands. Each is a thin wrapper that forwards the
 * role and the raw arguments to the matching RankComponentSystem method on the single
 * RankComponent, and returns its task unchanged. These override the Role-based ProcessCommand
 * rather than the Player one, and none is async, so no argument is read or checked here.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RANK_QUERY_TOP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RANK_QUERY_TOP;
        }

        /// <summary>
        /// Returns the component's task directly, so errors and the response shape are decided
        /// entirely by RankComponentSystem.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return RankComponentSystem.CMD_RANK_QUERY_TOP(SingleComponent<RankComponent>.Instance, role, args);
        }
    }

    public class CMD_RANK_QUERY_TOP1 : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RANK_QUERY_TOP1;
        }

        /// <summary>
        /// The same forwarding, for the top-1 query; any argument checks live in the component
        /// method.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return RankComponentSystem.CMD_RANK_QUERY_TOP1(SingleComponent<RankComponent>.Instance, role, args);
        }
    }

    public class CMD_RANK_QUERY_BOARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RANK_QUERY_BOARD;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            // The board query, forwarded with the arguments unmodified.
            return RankComponentSystem.CMD_RANK_QUERY_BOARD(SingleComponent<RankComponent>.Instance, role, args);
        }
    }

    public class CMD_RANK_QUERY_INDEX : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RANK_QUERY_INDEX;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return RankComponentSystem.CMD_RANK_QUERY_INDEX(SingleComponent<RankComponent>.Instance, role, args);
        }
    }

    public class CMD_RANK_QUERY_AROUND : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RANK_QUERY_AROUND;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return RankComponentSystem.CMD_RANK_QUERY_AROUND(SingleComponent<RankComponent>.Instance, role, args);
        }
    }

    public class CMD_RANK_QUERY_TOP1_BATCH : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RANK_QUERY_TOP1_BATCH;
        }

        /// <summary>
        /// The batch variant of the top-1 query; the arguments pass through without inspection.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return RankComponentSystem.CMD_RANK_QUERY_TOP1_BATCH(SingleComponent<RankComponent>.Instance, role, args);
        }
    }

    public class CMD_RANK_WORSHIP_TOP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RANK_WORSHIP_TOP;
        }

        /// <summary>
        /// Worship is forwarded like the queries; this class changes no state itself.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return RankComponentSystem.CMD_RANK_WORSHIP_TOP(SingleComponent<RankComponent>.Instance, role, args);
        }
    }
}
