/*
 * Wraps a HeroEquipEns's read-only data in a new DData with "num" set to 1 for bag use.
 */
using ETModel;

namespace ETHotfix
{
    public static class HeroEquipEnsExtension
    {
        public static DData GetBagData(this HeroEquipEns self)
        {
            var data = new DData( self.GetReadOnlyData());

            data.SetInt("num", 1);

            return data;
        }
    }
}
