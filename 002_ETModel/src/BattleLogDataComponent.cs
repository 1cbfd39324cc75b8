namespace ETModel
{
    public class BattleLogDataComponent : SingleComponent<BattleLogDataComponent>
    {
        public BattleLogData Data;
        /// <summary>
        /// The daily cleanup of expired logs.
        /// </summary>
        public Scanner Scanner;
        /// <summary>
        /// Null while Data is unset.
        /// </summary>
        public BattleLogDataContainer Container => Data?.Container;
    }
}
