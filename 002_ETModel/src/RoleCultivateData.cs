/*
 * Links a Role to its AttrGroups; Groups stays null until InitGroups creates it with the callback
 * that each group will raise.
 */
using System;

namespace ETModel
{
    public class RoleCultivateData
    {
        public Role Domain;
        public AttrGroups Groups;
        public RoleCultivateData(Role domain)
        {
            Domain = domain;
        }

        public void InitGroups(Action<string, PropertyValue> action, bool isPool = false)
        {
            Groups = AttrGroups.Create(action, isPool);
        }
    }
}
