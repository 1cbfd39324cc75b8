/*
 * Binds activity message ids to role commands that forward to static handlers on
 * ActivityComponentSystem. Each ProcessCommand uses the Role overload and passes three things:
 * SingleComponent<ActivityComponent>.Instance, the role and the raw arguments. It returns the
 * handler's task without awaiting it. Nothing is validated or changed in these classes. They are
 * not declared in id order; the ids used are 1501 to 1509, 1511 to 1513, 1515 and 1517.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_ACTIVITY_BUY : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1501;
        }

        /// <summary>
        /// The component is looked up on every call rather than stored, so the handler receives
        /// whichever instance is current when the message arrives.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_BUY(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    public class CMD_ACTIVITY_BONUS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1502;
        }

        /// <summary>
        /// Not async, so an exception thrown synchronously by the handler reaches the caller
        /// directly instead of inside the returned task.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_BONUS(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    public class CMD_ACTIVITY_BUY_SCORE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1503;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_BUY_SCORE(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    public class CMD_ACTIVITY_VIEW_ADS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1504;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_VIEW_ADS(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    public class CMD_ACTIVITY_DAILY_SIGN : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1505;
        }

        /// <summary>
        /// Every command here shares the same ActivityComponent instance, so sign-in, buying and
        /// task handlers all act on one component.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_DAILY_SIGN(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    public class CMD_ACTIVITY_TASK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1506;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_TASK(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Takes 1511 although declared right after the 1506 task command; 1510 is not used by any
    /// command in this file.
    /// </summary>
    public class CMD_ACTIVITY_TASK_ALL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1511;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_TASK_ALL(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Takes 1509, the end of the 1501 to 1509 run, whose 1507 and 1508 belong to the supply-bonus
    /// and share-task commands declared further down.
    /// </summary>
    public class CMD_ACTIVITY_RESET : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1509;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_RESET(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    public class CMD_ACTIVITY_SET_DAILY_SALE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1512;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_SET_DAILY_SALE(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    public class CMD_ACTIVITY_REMNANT_EXCHANGE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1513;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_REMNANT_EXCHANGE(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// Declared after the 1511 to 1513 commands but fills the 1507 gap in the first run.
    /// </summary>
    public class CMD_ACTIVITY_SUPPLY_BONUS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1507;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_SUPPLY_BONUS(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    public class CMD_ACTIVITY_SHARE_TASK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1508;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_SHARE_TASK(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    /// <summary>
    /// The monthly-card command takes 1515 and tap-sign takes 1517, so 1514 and 1516 are free in
    /// this file.
    /// </summary>
    public class CMD_DIAMOND_MONTHLY_CARD_GIVE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1515;
        }

        /// <summary>
        /// Like every command in this file, it checks nothing itself; any limits or errors for the
        /// monthly card come from ActivityComponentSystem.
        /// </summary>
        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_DIAMOND_MONTHLY_CARD_GIVE(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }

    public class CMD_ACTIVITY_TAP_SIGN : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1517;
        }

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return ActivityComponentSystem.CMD_ACTIVITY_TAP_SIGN(SingleComponent<ActivityComponent>.Instance, role, args);
        }
    }
}
