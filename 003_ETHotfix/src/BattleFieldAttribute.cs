using System;

namespace ETHotfix
{
    /// <summary>
    /// Names the battle type a battle field class runs. BattleMgr finds the class of a battle type
    /// by the name {BattleType}BattleField, so this only records the pairing on the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BattleFieldAttribute : Attribute
    {
        public Type Type { get; }
        public BattleType BattleType { get; }

        public BattleFieldAttribute(Type type, BattleType battleType)
        {
            this.Type = type;
            this.BattleType = battleType;
        }
    }
}
