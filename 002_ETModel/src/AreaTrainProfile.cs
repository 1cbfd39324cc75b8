/*
 * Holds the sacrifice-mode run record: the run Version at p1 and the current State at p2, stored
 * in the data block named by DataKey p1, which matches AreaTrain's profile save key.
 */
namespace ETModel
{
    /// <summary>
    /// 献祭玩法副本
    /// </summary>
    public class AreaTrainProfile : AGameplayObject
    {
        public override string DataKey => "p1";
        
        /// <summary>
        /// 当次玩法副本版本
        /// </summary>
        public long Version
        { get => GetLong("p1"); set => SetLong("p1", value); }
        
        /// <summary>
        /// 当前状态
        /// </summary>
        public int State
        {
            get => GetInt("p2");
            set => SetInt("p2", value);
        }

        public AreaTrainProfile(DDomain domain, DData db) : base(domain, db)
        {
        }
    }
}
