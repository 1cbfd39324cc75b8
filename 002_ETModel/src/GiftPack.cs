/*
 * Gift pack record whose Type comes from the numeric index; gift id and start time are read-only,
 * and buy time and payload are writable.
 */
using System;

namespace ETModel
{
    public class GiftPack : IRoleEntity
    {
        /// <summary>
        /// Shared descriptor on key "0a" with a second argument of 15.
        /// </summary>
        public static readonly FragmentValue CustomBonus = new FragmentValue("0a", 15);

        public int Type { get; protected set; }

        public int GiftId => this.GetInt("i");

        public long StartTime => this.GetLong("t");

        public long BuyTime { get => this.GetLong("b"); set => this.SetLong("b", value); }

        public int Payload { get => this.GetInt("p"); set => this.SetInt("p", value); }

        public GiftPack(DContainer container, string index, DData db)
            : base(container, index, db, true)
        {
        }
        protected override void OnCreated() => this.Type = int.Parse(this.Index);
    }
}
