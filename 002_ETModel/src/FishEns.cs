/*
 * Fish record with level, experience, amount, size and price stored as integers under keys, and a
 * FishId parsed from the index on creation.
 */
using System;

namespace ETModel
{
    public class FishEns : IRoleEntity
    {
        public int FishId { get; protected set; }

        /// <summary>
        /// Reads "flv" with a second argument of 1, while the other fish fields pass none.
        /// </summary>
        public int FishLevel { get => this.GetInt("flv", 1); set => this.SetInt("flv", value); }

        public int FishExp { get => this.GetInt("fe"); set => this.SetInt("fe", value); }

        public int Amount { get => this.GetInt("a"); set => this.SetInt("a", value); }

        public int FishSize { get => this.GetInt("fs"); set => this.SetInt("fs", value); }

        public int FishPrice { get => this.GetInt("fp"); set => this.SetInt("fp", value); }

        public static FishEns Create(DContainer container, string index, DData db, bool isDirty)
          => new FishEns(container, index, db, isDirty);

        public FishEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }

        /// <summary>
        /// int.Parse throws on a non-numeric index.
        /// </summary>
        protected override void OnCreated() => this.FishId = int.Parse(this.Index);
    }
}
