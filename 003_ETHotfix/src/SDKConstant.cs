/*
 * Integer app ids kept as named constants so code can compare an id by name; AppId_NONE is 0 and
 * stands for no app.
 */
namespace ETHotfix
{
    public class SDKConstant
    {
        public const int AppId_NONE = 0;
        public const int AppId_BLTJ = 1418; // Android 堡垒塔纪
        public const int AppId_JJDBL = 1429; // jjdbl test server
        public const int AppId_JJDBL_IOS = 1417; // ios server
        public const int AppId_BLDZZ = 1470;
        public const int AppId_JJDBL_QUICK = 1999;
        public const int AppId_COMV2RTOWERGOOGLE = 22290;
        public const int AppId_COMV2RTOWERAPPLE = 22291;
        public const int AppId_COMV2RTOWERONE = 22292;
    }
}
