namespace ETModel
{
    /// <summary>
    /// One child of a container, stored in the container's data under Index. Its changes are
    /// reported to the container, and a removed child exports null so receivers delete it.
    /// </summary>
    public abstract class DEntity : DObject
    {
        protected DContainer m_Container;
        protected string m_Index;

        public DContainer Container => m_Container;
        public string Index => m_Index;
        public override string DataKey => m_Index;

        /// <summary>
        /// Set when the container drops this child; the child stays in the container's dirty set
        /// so the removal is exported.
        /// </summary>
        public bool Removed { get; private set; }

        protected DEntity(DContainer container, string index, DData db, bool isDirty) : base(container?.Domain, db, isDirty, false)
        {
            m_Container = container;
            m_Index = index;
        }

        public void MarkRemoved()
        {
            Removed = true;
            SetToDirty();
        }

        /// <summary>
        /// Registers with the container on the first change after a flush. With markDirty every
        /// field is marked, so the next export carries the whole child.
        /// </summary>
        public override void SetToDirty(bool markDirty = false)
        {
            if (m_MarkAsDirty)
            {
                if (m_DirtyFields == null)
                {
                    m_DirtyFields = new DData();
                    m_Container.AddDirtyObject(this);
                }
                if (markDirty)
                {
                    m_DirtyFields.Copy(DB);
                }
            }
        }

        /// <summary>
        /// This child replaces a removed one under the same index: the old fields it lacks are
        /// marked null, so a receiver holding the old child ends up with this one.
        /// </summary>
        public void MergeDirtyFields(DEntity removed)
        {
            foreach (var kv in removed.DB)
            {
                if (!DB.ContainsKey(kv.Key))
                {
                    m_DirtyFields[kv.Key] = null;
                }
            }
        }

        /// <summary>
        /// The whole child: the container stores each child as one value under its index, so a
        /// save of the changed fields alone would drop the others (a unit's UnitId).
        /// </summary>
        public override DData ExportToSync()
        {
            return Removed ? null : DB;
        }

        public override DData ExportToUpdate()
        {
            return Removed ? null : base.ExportToUpdate();
        }
    }
}
