namespace ETModel
{
    /// <summary>
    /// Task ids of DiamondAdventure's task values. The callers use 1 (stage cleared) and 5
    /// (level) as plain numbers; SuccessBattle is not fixed by any file and takes the next free
    /// value.
    /// </summary>
    public enum DiamondAdventureTaskType
    {
        SuccessBattle = 2,
    }
}
