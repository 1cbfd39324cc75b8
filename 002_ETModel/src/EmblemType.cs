namespace ETModel
{
    /// <summary>
    /// No member is 0, so default(EmblemType) matches no named value.
    /// </summary>
    public enum EmblemType
    {
        Common = 1, // 系统徽章
        Holy = 2,  //贵族徽章
        Card = Common, // the bag's card emblem is the system emblem, whose skills Generate rolls
        Mark = 4,
        Ornamental = Mark, // the marks, whose pieces (emblem*100+skill) the item table makes
    }
}
