/*
 * Routes area play-service commands to one dispatcher. The sealed Execute asks each subclass for a
 * service id, then hands that id, the message id, the role and the arguments to
 * PlayServiceSystem.Invoke on the single PlayServiceComponent. Subclasses only choose the id:
 * either a fixed PlayServiceType, or one computed from the role's train-camp or god-fall state.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class PlayServiceCommand : RoleCommand
    {
        /// <summary>
        /// Sealed so that subclasses cannot bypass the dispatch; the incoming msgId is forwarded to
        /// Invoke unchanged.
        /// </summary>
        public sealed override ETTask<DData> Execute(Player player, ushort msgId, DData args)
        {
            var role = player.Role;
            var service = GetService(role);
            return PlayServiceSystem.Invoke(SingleComponent<PlayServiceComponent>.Instance, service, msgId, role, args);
        }

        /// <summary>
        /// Returns the int service id that Invoke routes on.
        /// </summary>
        protected abstract int GetService(Role role);
    }

    public class CMD_AREA_DEFAULT_SERVICE : PlayServiceCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_AREA_DEFAULT_SERVICE;
        }

        protected override int GetService(Role role)
        {
            return (int)PlayServiceType.Default;
        }
    }

    public class CMD_AREA_THEME_SERVICE : PlayServiceCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_AREA_THEME_SERVICE;
        }

        protected override int GetService(Role role)
        {
            return (int)PlayServiceType.Theme;
        }
    }

    public class CMD_AREA_TRAIN_SERVICE : PlayServiceCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_AREA_TRAIN_SERVICE;
        }

        protected override int GetService(Role role)
        {
            return role.CastleTrainCampInfo.GetService(GameWorld.I);
        }
    }

    public class CMD_AREA_GODFALL_SERVICE : PlayServiceCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_AREA_GODFALL_SERVICE;
        }

        protected override int GetService(Role role)
        {
            return role.GodFallInfo.GetService(null);
        }
    }
}
