/*
 * Integer codes for client platform kinds, with Default as zero.
 */
namespace ETModel
{
    public class ClientType
    {
        public const int Default = 0;
        public const int IOS = 1;
        public const int WebGL = 2;
    }
}
