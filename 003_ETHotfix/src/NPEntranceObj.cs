namespace ETHotfix
{
    /// <summary>
    /// Shared helpers of the custom (per-unit) nodes, imported with using static; none is in use
    /// yet.
    /// </summary>
    public static class NPEntranceObj
    {
    }
}
