using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// The bullet chats of one screen of a room: a bounded history, oldest first, and the chats
    /// added since the last Take, which are still to be broadcast.
    /// </summary>
    public class BulletChatBox
    {
        public readonly int Room;
        public readonly int Screen;
        /// <summary>
        /// Field of the box in the shared cache hash: "room:screen".
        /// </summary>
        public readonly string Key;
        public readonly int Capacity;

        public readonly List<BulletChat> Cache = new List<BulletChat>();
        public readonly List<BulletChat> History;

        public BulletChatBox(int room, int screen, int capacity)
        {
            Room = room;
            Screen = screen;
            Key = $"{room}:{screen}";
            Capacity = capacity;
            History = new List<BulletChat>(capacity);
        }

        /// <summary>
        /// A full history drops its oldest chat.
        /// </summary>
        public void Add(BulletChat chat)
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
        public void Take(List<BulletChat> buffer)
        {
            buffer.Clear();
            buffer.AddRange(Cache);
            Cache.Clear();
        }

        public void GetHistory(List<BulletChat> buffer)
        {
            buffer.Clear();
            buffer.AddRange(History);
        }
    }
}
