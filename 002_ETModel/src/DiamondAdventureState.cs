namespace ETModel
{
    /// <summary>
    /// DiamondAdventure.State: 0 while a node is open, 1 once it is won.
    /// </summary>
    public enum DiamondAdventureState
    {
        Victory = 1,
    }
}
