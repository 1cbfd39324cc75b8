/*
 * Base item record: ClassId is read once from the "ClassId" key and IID is derived from the index
 * at creation, while Lock and Amount stay live keyed values.
 */
namespace ETModel
{
    public class ItemEns : IRoleEntity
    {
        public static ItemEns Create(DContainer container, string index, DData db, bool isDirty)
            => new ItemEns(container, index, db, isDirty);

        public long IID { get; protected set; }

        public int ClassId { get; protected set; }

        public bool Lock { get => this.GetBoolean("k"); set => this.SetBoolean("k", value); }

        /// <summary>
        /// Virtual so that EquipEns can override it; both use the "num" key.
        /// </summary>
        public virtual int Amount { get => GetInt("num"); set => SetInt("num", value); }

        public ItemEns(DContainer container, string index, DData db, bool isDirty)
            : base(container, index, db, isDirty)
        {
        }

        protected override void OnCreated()
        {
            this.ClassId = this.GetInt("ClassId");
            this.IID = RadixHelper.UID(this.Index);
        }
    }
}
