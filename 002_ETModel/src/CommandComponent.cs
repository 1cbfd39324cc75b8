using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// The role commands a player can send, by message id, with a name for logs; ids switched off
    /// at the console answer as unknown until switched on again.
    /// </summary>
    [HideInHierarchy]
    public class CommandComponent : SingleComponent<CommandComponent>
    {
        public Dictionary<ushort, RoleCommand> Commands = new Dictionary<ushort, RoleCommand>();
        public Dictionary<ushort, string> Names = new Dictionary<ushort, string>();
        public HashSet<ushort> Disabled = new HashSet<ushort>();

        public void Awake()
        {
            Load();
        }

        /// <summary>
        /// Creates one instance of every concrete RoleCommand and maps it by its GetMsgID(), named
        /// "msgId/ClassName". Two classes with one id log an error and the later one wins. The
        /// switched-off ids stay off across a reload.
        /// </summary>
        public void Load()
        {
            Commands.Clear();
            Names.Clear();
            foreach (Type type in Game.EventSystem.GetSubclass(typeof(RoleCommand)))
            {
                RoleCommand command = (RoleCommand)Activator.CreateInstance(type);
                ushort msgId = command.GetMsgID();
                string name = $"{msgId}/{command.Name}";
                if (Names.TryGetValue(msgId, out string other))
                {
                    Log.Error($"{nameof(RoleCommand)} {name} has the message id of {other}");
                }
                Commands[msgId] = command;
                Names[msgId] = name;
            }
        }

        /// <summary>
        /// False for an unknown id and for a switched-off one.
        /// </summary>
        public bool TryGetValue(ushort msgId, out RoleCommand command)
        {
            if (Disabled.Contains(msgId))
            {
                command = null;
                return false;
            }
            return Commands.TryGetValue(msgId, out command);
        }

        public void Disable(ushort msgId)
        {
            Disabled.Add(msgId);
        }

        public void Restore(ushort msgId)
        {
            Disabled.Remove(msgId);
        }
    }
}
