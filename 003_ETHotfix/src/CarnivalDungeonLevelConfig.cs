/*
 * Holds a Group and Level pair as a config row whose values only this class or a subclass can set.
 */
using ETModel;

namespace ETHotfix
{
    public class CarnivalDungeonLevelConfig : IConfig
    {
        public virtual int Group { get; protected set; }

        public virtual int Level { get; protected set; }

    }
}
