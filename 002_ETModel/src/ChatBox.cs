using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// The chats of one channel target (a legion, the world...): a bounded history, oldest first,
    /// and the chats added since the last Take, which are still to be broadcast.
    /// </summary>
    public class ChatBox
    {
        public readonly int Channel;
        /// <summary>
        /// Field of the box in the shared cache hash.
        /// </summary>
        public readonly string Key;
        public readonly string Name;
        public readonly int Capacity;

        public readonly List<Chat> Cache = new List<Chat>();
        public readonly List<Chat> History;

        public ChatBox(int channel, string key, string name, int capacity)
        {
            Channel = channel;
            Key = key;
            Name = name;
            Capacity = capacity;
            History = new List<Chat>(capacity);
        }

        /// <summary>
        /// Copies the restored history, keeping its newest Capacity (100) chats; the list passed
        /// in is not kept.
        /// </summary>
        public ChatBox(int channel, string key, string name, List<Chat> history) : this(channel, key, name, 100)
        {
            int start = history.Count > Capacity ? history.Count - Capacity : 0;
            for (int i = start; i < history.Count; i++)
            {
                History.Add(history[i]);
            }
        }

        /// <summary>
        /// A full history drops its oldest chat.
        /// </summary>
        public void Add(Chat chat)
        {
            if (History.Count >= Capacity)
            {
                History.RemoveAt(0);
            }
            History.Add(chat);
            Cache.Add(chat);
        }

        /// <summary>
        /// Moves the chats added since the last Take into buffer, which is cleared first.
        /// </summary>
        public void Take(List<Chat> buffer)
        {
            buffer.Clear();
            buffer.AddRange(Cache);
            Cache.Clear();
        }

        public void GetHistory(List<Chat> buffer)
        {
            buffer.Clear();
            buffer.AddRange(History);
        }

        public void Clear()
        {
            Cache.Clear();
            History.Clear();
        }

        /// <summary>
        /// Drops every chat of the type.
        /// </summary>
        public void Remove(int chatType)
        {
            History.RemoveAll(c => c.Type == chatType);
            Cache.RemoveAll(c => c.Type == chatType);
        }

        /// <summary>
        /// Drops every chat the actor sent.
        /// </summary>
        public void Remove(long actorId)
        {
            History.RemoveAll(c => c.ActorId == actorId);
            Cache.RemoveAll(c => c.ActorId == actorId);
        }

        /// <summary>
        /// Drops the chat with that id from the history only.
        /// </summary>
        public void RemoveHistory(long id)
        {
            History.RemoveAll(c => c.Id == id);
        }
    }
}
