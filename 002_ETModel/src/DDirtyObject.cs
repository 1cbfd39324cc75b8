namespace ETModel
{
    /// <summary>
    /// A record kept outside any domain, under its own Index: every write marks it dirty, and
    /// Export hands its data to the saver and clears the mark.
    /// </summary>
    public abstract class DDirtyObject : DObject
    {
        public string Index { get; }
        public override string DataKey => Index;

        public bool IsDirty { get; private set; }

        /// <summary>
        /// Writes since the last export.
        /// </summary>
        public int DirtyTimes { get; private set; }

        /// <summary>
        /// markAsDirty starts the record dirty, so a new record is saved; a restored one starts
        /// clean.
        /// </summary>
        protected DDirtyObject(string index, DData data, bool markAsDirty) : base(null, data, false, false)
        {
            Index = index;
            IsDirty = markAsDirty;
        }

        public virtual void SetDirty()
        {
            IsDirty = true;
            DirtyTimes++;
        }

        /// <summary>
        /// Replaces the data with stored data, without marking it dirty.
        /// </summary>
        public virtual void Refresh(DData db)
        {
            Refresh(db, false);
        }

        public DData Export()
        {
            IsDirty = false;
            DirtyTimes = 0;
            return DB;
        }

        protected override void InternalWrite<T>(string name, T value, bool refresh)
        {
            base.InternalWrite(name, value, refresh);
            if (!refresh)
            {
                SetDirty();
            }
        }

        protected override void SetStruct<T>(string name, T value)
        {
            base.SetStruct(name, value);
            SetDirty();
        }

        protected override void InternalRemove(string name, bool refresh)
        {
            base.InternalRemove(name, refresh);
            if (!refresh)
            {
                SetDirty();
            }
        }

        public override void Clear()
        {
            base.Clear();
            SetDirty();
        }
    }
}
