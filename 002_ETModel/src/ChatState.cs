/*
 * Integer constants for chat channels, chat message types and chat states, with lookup helpers for
 * channel names and share-type messages.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class ChatChannel
    {
        public const int Unknow = -1;
        public const int System = 0;
        public const int World = 1;
        public const int Cross = 2;
        public const int Party = 3;
        public const int Friend = 4;
        public const int Share = 5;

        /// <summary>
        /// Display names indexed by channel value, from System (0) through Share (5). GetName only
        /// accepts 0 to 5, so Unknow (-1) falls outside the array and raises an index exception.
        /// </summary>
        static readonly string[] s_Name = { "系统", "世界", "战区", "军团", "私聊", "分享" };
        public static string GetName(int channel)
        {
            return s_Name[channel];
        }
    }

    public class ChatType
    {
        public const int System = 1;
        public const int Normal = 2;
        public const int Emoticon = 3;
        public const int Voice = 4;
        public const int ShareDraw = 5;
        public const int ThemeDraw = 6;
        public const int LegionJoin = 7;
        public const int LegionAid = 8;
        public const int ShareRelic = 9;
        public const int ShareFriendDraw = 10;
        public const int ShareNormalDraw = 11;
        public const int RedPacketThanks = 12;
        public const int WildRoar = 13;

        /// <summary>
        /// Groups the four draw-sharing types: ThemeDraw, ShareDraw, ShareFriendDraw and
        /// ShareNormalDraw.
        /// </summary>
        static readonly HashSet<int> s_ShareChannel = new HashSet<int> { ThemeDraw, ShareDraw, ShareFriendDraw, ShareNormalDraw };

        public static bool IsShareChannel(int type)
        {
            return s_ShareChannel.Contains(type);
        }

        public static HashSet<int> GetShareType()
        {
            // Returns the shared static set itself, so any caller that adds to or removes from it
            // also changes what IsShareChannel reports.
            return s_ShareChannel;
        }
    }

    public class ChatState
    {
        public const int Normal = 0;
        public const int Forbidden = 1;
        public const int Fraud = 2;
        public const int Illegal = 3;

        /// <summary>
        /// Removed and Read use 8 and 16, which are outside the 0–3 range of the other states.
        /// </summary>
        public const int Removed = 8;
        public const int Read = 16;
    }
}
