/*
 * Collection record with star, active flag, level and indexed condition levels kept under keys,
 * and a numeric ID taken from the index after creation.
 */
namespace ETModel
{
    public class CollectionEns : IRoleEntity
    {
        public static CollectionEns Create(DContainer container, string index, DData db, bool isDirty)=> new CollectionEns(container, index, db, isDirty);

        public int ID { get; protected set; }

        /// <summary>
        /// Shared descriptor on key "0c" with a second argument of 10; GetConditionLevel and
        /// SetConditionLevel read and write one indexed entry through it.
        /// </summary>
        public static readonly FragmentValue ConditionLevel = new FragmentValue("0c", 10);

        public int Star { get => this.GetInt("st"); set => this.SetInt("st", value); }

        public bool IsActive { get => this.GetBoolean("a"); set => this.SetBoolean("a", value); }

        public int Level { get => this.GetInt("lv"); set => this.SetInt("lv", value); }

        public CollectionEns(DContainer container, string index, DData db, bool isDirty)
            : base(container, index, db, isDirty)
        {
        }

        protected override void OnCreated()
        {
            // TryParse leaves ID at 0 for a non-numeric index instead of throwing.
            if (int.TryParse(this.m_Index, out int id))
            {
                this.ID = id;
            }
        }

        public int GetConditionLevel(int index) => ConditionLevel.Get(this, index);

        public void SetConditionLevel(int index, int level) => ConditionLevel.Set(this, index, level);        
    }
}
