/*
 * Hero comment record with score, text and a list of guids under "p1" to "p3", and a ClassId
 * parsed from the index on creation.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class HeroCommentEns : IRoleEntity
    {
        public int ClassId { get; private set; }

        public int Score { get => this.GetInt("p1"); set => this.SetInt("p1", value); }

        public string Comment { get => this.GetString("p2"); set => this.SetString("p2", value); }

        /// <summary>
        /// Read with GetStringList and replaced by assigning a whole list, which Set stores.
        /// </summary>
        public List<string> GoodGuids { get => this.GetStringList("p3"); set => this.Set("p3", value); }

        public HeroCommentEns(DContainer container, string index, DData db, bool isDirty)
           : base(container, index, db, isDirty)
        {
        }

        public static HeroCommentEns Create(DContainer container, string index, DData db, bool isDirty)
                              => new HeroCommentEns(container, index, db, isDirty);

        protected override void OnCreated() => this.ClassId = int.Parse(this.Index);
    }
}
