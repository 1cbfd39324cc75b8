namespace ETModel
{
    /// <summary>
    /// What unlocks a lode or its next level: the Unlock and UpgradeType columns, read as
    /// numbers; UnlockValue or UpgradeValue holds the threshold or unlock id.
    /// </summary>
    public enum LodeCondType
    {
        Level = 1,
        MaxPower = 2,
        CheckLevel = 3,
        FlashPoint = 4,
    }
}
