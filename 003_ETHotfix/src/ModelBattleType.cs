namespace Model
{
    /// <summary>
    /// Battle types of the viewing side that the shared unit components test for. View is the
    /// type of a battle that is only shown (a replay or preview drawn by a client); no battle the
    /// server runs has it, so its units always take the battle's frame updates.
    /// </summary>
    public static class BattleType
    {
        public const ETHotfix.BattleType View = (ETHotfix.BattleType)(-2);
    }
}
