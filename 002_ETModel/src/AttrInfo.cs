using System;

namespace ETModel
{
    /// <summary>
    /// One attribute bonus of a config row: the attribute name, its value and, for "ExtBonus", the
    /// item it gives.
    /// </summary>
    public class AttrInfo : Pool<AttrInfo>
    {
        public string Attr;
        public Fix64 Value;
        public int Item;

        /// <summary>
        /// Set by the hotfix's AttrConfigCategory: whether an attribute key is a battle (unit)
        /// attribute, as IsBattle reads it.
        /// </summary>
        public static Func<string, bool> BattleProxy;

        public bool IsBattle => BattleProxy(Attr);

        /// <summary>
        /// An unpooled instance, for lists that config rows keep.
        /// </summary>
        public static AttrInfo New(string attr, Fix64 value, int item = 0)
        {
            AttrInfo info = Take(false);
            info.Attr = attr;
            info.Value = value;
            info.Item = item;
            return info;
        }

        /// <summary>
        /// A pooled instance; Dispose hands it back.
        /// </summary>
        public static AttrInfo Create(string attr, Fix64 value, int item)
        {
            AttrInfo info = Take(true);
            info.Attr = attr;
            info.Value = value;
            info.Item = item;
            return info;
        }

        /// <summary>
        /// An unpooled copy, as New makes.
        /// </summary>
        public AttrInfo Clone()
        {
            return New(Attr, Value, Item);
        }

        public override void Dispose()
        {
            Attr = null;
            Value = Fix64.zero;
            Item = 0;
            base.Dispose();
        }
    }
}
