/*
 * Lode record with a level, free and paid receive counts, an array of entry heroes and a list of
 * locked heroes, and an ID parsed from the index on creation.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class LodeEns : IRoleEntity
    {
        public int ID { get; protected set; }

        /// <summary>
        /// Reads "lv" with a second argument of 1, unlike the count fields.
        /// </summary>
        public int Level { get => this.GetInt("lv", 1); set => this.SetInt("lv", value); }

        public int FreeReceiveCount { get => this.GetInt("p1"); set => this.SetInt("p1", value); }

        public int PayReceiveCount { get => this.GetInt("p2"); set => this.SetInt("p2", value); }

        /// <summary>
        /// EntryHero is an array read through GetLongArray, while LockHeros is a List; both are
        /// written by assigning through Set.
        /// </summary>
        public long[] EntryHero { get => this.GetLongArray("p3"); set => this.Set("p3", value); }

        public List<long> LockHeros { get => this.GetLongList("p4"); set => this.Set("p4", value); }

        public static LodeEns Create(DContainer container, string index, DData db, bool isDirty)
           => new LodeEns(container, index, db, isDirty);

        public LodeEns(DContainer container, string index, DData db, bool isDirty)
            : base(container, index, db, isDirty)
        {
        }
        protected override void OnCreated() => this.ID = int.Parse(this.Index);
    }
}
