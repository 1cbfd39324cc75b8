namespace ETModel
{
    /// <summary>
    /// Unit of a schedule's interval, duration or step. Second to Day are fixed lengths; Weekly,
    /// Monthly and Year follow the calendar. Days and Daily are other names for Day.
    /// </summary>
    public enum TimeUnitType
    {
        Second,
        Minute,
        Hour,
        Day,
        Weekly,
        Monthly,
        Year,

        Days = Day,
        Daily = Day,
    }
}
