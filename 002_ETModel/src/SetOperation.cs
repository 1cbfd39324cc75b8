namespace ETModel
{
    /// <summary>
    /// How RedisManager's ZUnionStoreAsync joins the scores of a member found in several sets.
    /// </summary>
    public enum SetOperation
    {
        SUM,
    }
}
