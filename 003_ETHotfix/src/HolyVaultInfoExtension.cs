/*
 * Daily reset clears both the bought and the free draw counts.
 */
using ETModel;

namespace ETHotfix
{
    public static class HolyVaultInfoExtension
    {
        public static void UpdateDaily(this HolyVaultInfo self)
        {
            self.BuyDrawTimes = 0;
            self.FreeDrawTimes = 0;
        }
    }
}
