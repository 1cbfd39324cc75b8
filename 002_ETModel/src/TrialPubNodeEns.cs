/*
 * A trial node that records which unit was chosen at this node, both by instance id and by
 * resource id. Like the other node types, it has a static Create factory that mirrors its
 * constructor.
 */
namespace ETModel
{
    /// <summary>
    /// 命运篝火
    /// </summary>
    public class TrialPubNodeEns : TrialNodeEns
    {
        /// <summary>
        /// 选择的海伯伦ActorId
        /// </summary>
        public long UnitIId { get => GetLong("UnitIId"); set => SetLong("UnitIId", value); }

        /// <summary>
        /// 选择的海伯伦ResId
        /// </summary>
        public int UnitId { get => GetInt("UnitId"); set => SetInt("UnitId", value); }

        /// <summary>
        /// Factory with the same four arguments as the constructor, matching the other trial node
        /// factories.
        /// </summary>
        public static TrialPubNodeEns Create(DContainer container, string index, DData db, bool isDirty) => new TrialPubNodeEns(container, index, db, isDirty);
        public TrialPubNodeEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }
    }
}
