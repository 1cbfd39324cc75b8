/*
 * Represents one battle log entry with three stored fields, a log data block, an extra data block
 * and an integer time, kept under the named keys log, Other and time rather than numbered ones.
 */
namespace ETModel
{
    public class BattleLogDataEntity : AGameplayEntity
    {
        public DData Log
        {
            get => GetData("log");
            set => SetData("log", value);
        }

        public DData Other
        {
            get => GetData("Other");
            set => SetData("Other", value);
        }

        public int Time
        {
            get => GetInt("time");
            set => SetInt("time", value);
        }

        public BattleLogDataEntity(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }
    }
}
