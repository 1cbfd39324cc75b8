namespace ETModel
{
    /// <summary>
    /// Server commands between game servers about the log records.
    /// </summary>
    public enum LogRecordCommand : ushort
    {
        G2G_AddLogRecord = 7022,
        G2G_ClearLogRecord = 7032,
    }
}
