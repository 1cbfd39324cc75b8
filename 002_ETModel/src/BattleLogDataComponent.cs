namespace ETModel
{
    public class BattleLogDataComponent : SingleComponent<BattleLogDataComponent>
    {
        public BattleLogData Data;
        /// <summary>
        /// Null while Data is unset.
        /// </summary>
        public BattleLogDataContainer Container => Data?.Container;
    }
}
