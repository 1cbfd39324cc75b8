namespace ETModel
{
    /// <summary>
    /// No member is 0, so default(EmblemType) matches no named value.
    /// </summary>
    public enum EmblemType
    {
        Common = 1, // 系统徽章
        Holy = 2,  //贵族徽章
        Card = 3,
        Mark = 4,
        Ornamental = 5,
    }
}
