/*
 * Decides whether a legion post may use a privilege. s_Require holds the minimum post for each
 * privilege id, and IsPermit compares the post against it.
 */
using ETModel;

namespace ETHotfix
{
    public class LegionPrivilege
    {
        public const int Appoint = 1;
        public const int Rename = 2;
        public const int SetIcon = 3;
        public const int Notice = 4;
        public const int JoinSettings = 5;
        public const int JoinAgree = 6;
        public const int Kickout = 7;
        public const int CupTeam = 8;

        /// <summary>
        /// Indexed directly by privilege id, so slot 0 is filler and ids 1–8 line up with their
        /// entries. A new privilege needs an entry here at its id.
        /// </summary>
        private static readonly int[] s_Require = new int[] 
        {
            0,
            LegionPost.Leader,
            LegionPost.Leader,
            LegionPost.ViceLeader,
            LegionPost.ViceLeader,
            LegionPost.ViceLeader,
            LegionPost.ViceLeader,
            LegionPost.ViceLeader,
            LegionPost.ViceLeader,
        };

        public static bool IsPermit(int post, int privilege)
        {
            // A ViceLeader (40) asking for Rename (2, which requires 50) is refused. A privilege
            // id outside 0–8 throws IndexOutOfRangeException.
            return post >= s_Require[privilege];
        }
    }
}
