/*
 * Caches HeroData by long id for one Role and passes each attribute change raised by a group
 * callback on to the Attr of every cached hero.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class CacheUnits
    {
        public Role Domain;
        public Dictionary<long, HeroData> Caches;
        public CacheUnits(Role domain)
        {
            Domain = domain;
            Caches = new Dictionary<long, HeroData>();
        }

        public void OnGroupChange(string attr, PropertyValue value)
        {
            foreach (var item in Caches.Values)
            {
                item.Attr.Refresh(attr, value);
            }
        }
    }
}
