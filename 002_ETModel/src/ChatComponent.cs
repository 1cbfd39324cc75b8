using System;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Chat of one game server: the channel handlers, the boxes by name, the boxes touched since
    /// the last broadcast, and a scratch list the systems fill and read.
    /// </summary>
    [HideInHierarchy]
    public class ChatComponent : SingleComponent<ChatComponent>
    {
        public Dictionary<int, IChat> Handlers = new Dictionary<int, IChat>();
        public Dictionary<string, ChatBox> Box = new Dictionary<string, ChatBox>();
        public HashSet<ChatBox> Dirties = new HashSet<ChatBox>();
        public List<Chat> Buffer = new List<Chat>();

        /// <summary>
        /// Creates one handler of every concrete IChat type, keyed by its channel; a reload
        /// replaces them all.
        /// </summary>
        public void Load()
        {
            Handlers.Clear();
            foreach (Type type in Game.EventSystem.GetSubclass(typeof(IChat)))
            {
                IChat handler = (IChat)Activator.CreateInstance(type);
                Handlers[handler.Channel] = handler;
            }
        }
    }
}
