/*
 * Finds throne entities by scanning the container. GetUnitThrone returns the first throne whose
 * Units contain the given unit IID, skipping null entries and null lists. GetInjectThrone returns
 * the throne whose Inject matches. Both return null when nothing matches.
 */
using ETModel;

namespace ETHotfix
{
    public static class ThroneContainerExtension
    {
        public static ThroneEns GetUnitThrone(this ThroneContainer self, long unitIID)
        {
            foreach (ThroneEns item in self.Values)
            {
                if (item == null)
                    continue;
                if (item.Units?.Contains(unitIID) == true)
                {
                    return item;
                }
            }

            return default(ThroneEns);
        }

        /// <summary>
        /// °´¼××´ÏÙÌëË÷ÒýÓ¶ºÏ
        /// </summary>
        /// <param name="self"></param>
        /// <param name="inject"></param>
        /// <returns></returns>
        public static ThroneEns GetInjectThrone(this ThroneContainer self, int inject)
        {
            foreach (ThroneEns item in self.Values)
            {
                if (item.Inject == inject)
                {
                    // The match is fetched again by its ClassId rather than returned directly.
                    return self.Get(item.ClassId);
                }
            }

            return default(ThroneEns);
        }
        
    }
}
