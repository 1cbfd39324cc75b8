/*
 * Integer codes for the kinds of bullet-chat content and for the rooms that bullet chat is posted
 * to.
 */
namespace ETModel
{
    public class BulletChatType
    {
        public const int Message = 0;
        public const int Emoticon = 1;
        public const int ZoneCupVote = 2;
        public const int ZoneLegionCupVote = 3;
    }

    public class BulletChatRoom
    {
        //战区试炼
        public const int ZoneCup = 1;

        //战区跨服军团杯
        public const int ZoneLegionCup = 2;
    }
}
