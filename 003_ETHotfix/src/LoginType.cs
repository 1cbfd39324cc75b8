/*
 * Login channel codes as int constants, numbered 1 to 6 with 5 left unassigned.
 */
namespace ETHotfix
{
    public static class LoginType
    {
        public const int Editor = 1;
        public const int Tourist = 2;
        public const int WeChat = 3;
        public const int Google = 4;
        public const int XiaoMi = 6;
    }
}
