/*
 * Builds a singleton table of inner commands keyed by message id by creating an instance of each
 * AInnerCommand subclass the event system reports. It also keeps a display name per id and a set
 * of ids that can be switched off at run time. TryGetValue returns false for unknown or disabled
 * ids, although for a disabled id the command is still written to the out parameter. AInnerMessage
 * wraps a handler that returns nothing, so every call answers with the same shared success object.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class InnerCommandComponent : SingleComponent<InnerCommandComponent>
    {
        public Dictionary<ushort, AInnerCommand> Commands = new Dictionary<ushort, AInnerCommand>();

        Dictionary<ushort, string> m_ID2Names = new Dictionary<ushort, string>();
        HashSet<ushort> m_DisableSet = new HashSet<ushort>();

        protected override void OnDisposed()
        {
            base.OnDisposed();

            m_DisableSet.Clear();
            Commands.Clear();
        }

        public void Awake()
        {
            Load();
        }

        public void Load()
        {
            // Load clears commands and names but not the disable set, so disabled ids stay
            // disabled across a reload. Add throws if two commands report the same MsgID.
            Commands.Clear();
            m_ID2Names.Clear();
            foreach (Type type in Game.EventSystem.GetSubclass(typeof(AInnerCommand)))
            {
                AInnerCommand command = Activator.CreateInstance(type) as AInnerCommand;
                ushort msgid = command.MsgID;
                Commands.Add(msgid, command);
                // Names take the form "id/TypeName", for example "1001/SomeCommand".
                m_ID2Names.Add(msgid, $"{msgid}/{command.Name}");
            }
        }

        public bool TryGetValue(ushort msgId, out AInnerCommand command)
        {
            if (!Commands.TryGetValue(msgId, out command)) return false;
            return !m_DisableSet.Contains(msgId);
        }

        public void Disable(ushort msgId)
        {
            m_DisableSet.Add(msgId);
        }

        public void Restore(ushort msgId)
        {
            m_DisableSet.Remove(msgId);
        }

        public string GetName(ushort msgId)
        {
            // An unregistered id still gets a printable name, such as "1001/unknow".
            return m_ID2Names.TryGetValue(msgId, out string name) ? name : $"{msgId}/unknow";
        }
    }

    public abstract class AInnerCommand
    {
        public string Name => GetType().Name;
        public abstract ushort MsgID { get; }
        public virtual async ETTask<DData> Handle(DData args)
        {
            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }
    }

    public abstract class AInnerMessage : AInnerCommand
    {
        public override async ETTask<DData> Handle(DData args)
        {
            await Process(args);
            return SUCCESS;
        }

        protected abstract ETTask Process(DData args);

        /// <summary>
        /// One static instance is shared and returned to every caller.
        /// </summary>
        protected static DData SUCCESS = new DData();
    }
}
