namespace ETHotfix
{
    /// <summary>
    /// Imported with "using static" by the behaviour-tree nodes; they call nothing on it yet.
    /// </summary>
    public static class AIConfigHelper
    {
    }
}
