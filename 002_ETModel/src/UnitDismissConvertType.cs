namespace ETModel
{
    /// <summary>
    /// Base of a UnitDismissConfig id: the id is base + unit quality. The plain dismiss uses base
    /// 2, which covers 2 to 7 for unit qualities 0 to 5; AccumeralUpgrade, which no file fixes,
    /// takes the first base past that range.
    /// </summary>
    public enum UnitDismissConvertType
    {
        AccumeralUpgrade = 8,
    }
}
