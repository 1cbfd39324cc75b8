/*
 * Defines integer keys for custom behaviour nodes; zero means none.
 */
using ETModel;

namespace ETHotfix
{
    public class CustomBehaveType
    {
        public const int None = 0;//无
    }
}
