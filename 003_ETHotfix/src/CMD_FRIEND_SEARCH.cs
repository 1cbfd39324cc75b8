/*
 * Maps the friend client messages 3201 to 3224 to command classes. Each class forwards the calling
 * role and the request arguments to the matching static method on FriendComponentSystem. Every
 * handler passes the one FriendComponent from SingleComponent<FriendComponent>.Instance, so all
 * friend requests work on shared component state; nothing is stored on the command. The handlers
 * are not async and return that method's task as is, so the result, errors and awaiting are
 * decided inside FriendComponentSystem. Ids are not declared in numeric order, so check each
 * GetMsgID before adding a new one.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Id 3201. The args reach FriendComponentSystem unread, so any parameter check happens there
    /// and not here.
    /// </summary>
    public class CMD_FRIEND_SEARCH : RoleCommand
    {
        public override ushort GetMsgID() { return 3201; }

        /// <summary>
        /// The component method's task is returned directly rather than awaited, so no extra async
        /// state machine wraps the call.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_SEARCH(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3202, with the same forwarding shape: the role and the raw args go to the matching
    /// component method.
    /// </summary>
    public class CMD_FRIEND_SUGGEST : RoleCommand
    {
        public override ushort GetMsgID() { return 3202; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_SUGGEST(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Single-target apply under 3203; its batch form follows as 3204.
    /// </summary>
    public class CMD_FRIEND_APPLY : RoleCommand
    {
        public override ushort GetMsgID() { return 3203; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_APPLY(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Batch form of apply. It passes the same component, role and args, and only the called method
    /// differs.
    /// </summary>
    public class CMD_FRIEND_APPLY_ALL : RoleCommand
    {
        public override ushort GetMsgID() { return 3204; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_APPLY_ALL(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3205. Its batch form is 3208, not 3206, because 3206 belongs to reject.
    /// </summary>
    public class CMD_FRIEND_AGREE : RoleCommand
    {
        public override ushort GetMsgID() { return 3205; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_AGREE(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Batch agree under 3208. It is declared here but is numbered after delete (3207).
    /// </summary>
    public class CMD_FRIEND_AGREE_ALL : RoleCommand
    {
        public override ushort GetMsgID() { return 3208; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_AGREE_ALL(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Single reject under 3206; its batch form is 3209.
    /// </summary>
    public class CMD_FRIEND_REJECT : RoleCommand
    {
        public override ushort GetMsgID() { return 3206; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_REJECT(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Batch reject, 3209, which continues the all-variants 3208 to 3210.
    /// </summary>
    public class CMD_FRIEND_REJECT_ALL : RoleCommand
    {
        public override ushort GetMsgID() { return 3209; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_REJECT_ALL(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Single delete under 3207; its batch form is 3210.
    /// </summary>
    public class CMD_FRIEND_DELETE : RoleCommand
    {
        public override ushort GetMsgID() { return 3207; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_DELETE(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Batch delete, 3210, the last of the all-variants.
    /// </summary>
    public class CMD_FRIEND_DELETE_ALL : RoleCommand
    {
        public override ushort GetMsgID() { return 3210; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_DELETE_ALL(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3211, paired by name with CMD_FRIEND_BLACK_OUT under 3212.
    /// </summary>
    public class CMD_FRIEND_BLACK : RoleCommand
    {
        public override ushort GetMsgID() { return 3211; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_BLACK(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3212, the counterpart of 3211; both act on the shared component.
    /// </summary>
    public class CMD_FRIEND_BLACK_OUT : RoleCommand
    {
        public override ushort GetMsgID() { return 3212; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_BLACK_OUT(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Ids 3213 to 3215 forward to three separate load methods: this one, the apply load and the
    /// black load.
    /// </summary>
    public class CMD_FRIEND_LOAD : RoleCommand
    {
        public override ushort GetMsgID() { return 3213; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_LOAD(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3214, the apply load.
    /// </summary>
    public class CMD_FRIEND_LOAD_APPLY : RoleCommand
    {
        public override ushort GetMsgID() { return 3214; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_LOAD_APPLY(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3215, the black load.
    /// </summary>
    public class CMD_FRIEND_LOAD_BLACK : RoleCommand
    {
        public override ushort GetMsgID() { return 3215; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_LOAD_BLACK(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3216, forwarded with no checks in this class.
    /// </summary>
    public class CMD_FRIEND_LOCK : RoleCommand
    {
        public override ushort GetMsgID() { return 3216; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_LOCK(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Ids 3217 to 3219 cover sending, receiving and the all form for points.
    /// </summary>
    public class CMD_FRIEND_POINT_SEND : RoleCommand
    {
        public override ushort GetMsgID() { return 3217; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_POINT_SEND(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }
    /// <summary>
    /// Id 3218, the receive side of points.
    /// </summary>
    public class CMD_FRIEND_POINT_RECV : RoleCommand
    {
        public override ushort GetMsgID() { return 3218; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_POINT_RECV(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3219, the all form for points.
    /// </summary>
    public class CMD_FRIEND_POINT_ALL : RoleCommand
    {
        public override ushort GetMsgID() { return 3219; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_POINT_ALL(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3220, forwarded unchanged.
    /// </summary>
    public class CMD_FRIEND_DRAW : RoleCommand
    {
        public override ushort GetMsgID() { return 3220; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_DRAW(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3221. The related CMD_SETDUEL below uses 3224, so the duel ids are not adjacent.
    /// </summary>
    public class CMD_FRIEND_DUEL : RoleCommand
    {
        public override ushort GetMsgID() { return 3221; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_DUEL(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3224, declared between 3221 and 3222; numbering does not follow declaration order here.
    /// </summary>
    public class CMD_SETDUEL : RoleCommand
    {
        public override ushort GetMsgID() { return 3224; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_SETDUEL(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3222; chat loading follows as 3223.
    /// </summary>
    public class CMD_FRIEND_CHAT : RoleCommand
    {
        public override ushort GetMsgID() { return 3222; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_CHAT(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Id 3223, the last declared friend command.
    /// </summary>
    public class CMD_FRIEND_LOAD_CHAT : RoleCommand
    {
        public override ushort GetMsgID() { return 3223; }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return FriendComponentSystem.CMD_FRIEND_LOAD_CHAT(SingleComponent<FriendComponent>.Instance, role, args);
        }
    }
}
