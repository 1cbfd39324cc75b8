/*
 * Holds a role's shape card: its star count in the DData and a ClassId parsed from the entity
 * index.
 */
namespace ETModel
{
    /// <summary>
    /// 变身卡
    /// </summary>
    public class ShapeEns : IRoleEntity
    {
        public const int LayerLevel = 9; // 可转的最高层次

        /// <summary>
        /// 星
        /// </summary>
        public int Star { get => GetInt("st"); set => SetInt("st", value); }

        public int ClassId { get; protected set; }

        public ShapeEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }

        protected override void OnCreated()
        {
            // The index must be a decimal integer or int.Parse throws.
            ClassId = int.Parse(Index);
        }

        /// <summary>
        /// A factory that only forwards to the constructor.
        /// </summary>
        public static ShapeEns Create(DContainer container, string index, DData db, bool isDirty)
        {
            return new ShapeEns(container, index, db, isDirty);
        }
    }
}
