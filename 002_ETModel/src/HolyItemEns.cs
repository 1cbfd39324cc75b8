/*
 * Holy item record with a level under "lv" and an integer ID parsed from the index on creation;
 * int.Parse throws on a non-numeric index.
 */
namespace ETModel
{
    public class HolyItemEns : IRoleEntity
    {
        public static HolyItemEns Create(DContainer container, string index, DData db, bool isDirty)
            => new HolyItemEns(container, index, db, isDirty);

        public int ID { get; protected set; }
        public int Level { get => this.GetInt("lv"); set => this.SetInt("lv", value); }

        public HolyItemEns(DContainer container, string index, DData db, bool isDirty)
           : base(container, index, db, isDirty)
        {
        }

        protected override void OnCreated() => this.ID = int.Parse(this.m_Index);
    }
}
