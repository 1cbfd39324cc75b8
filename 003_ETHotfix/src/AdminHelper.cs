namespace ETHotfix
{
    /// <summary>
    /// Admin helpers that the REPL imports with using static; it holds none yet.
    /// </summary>
    public static class AdminHelper
    {
    }
}
