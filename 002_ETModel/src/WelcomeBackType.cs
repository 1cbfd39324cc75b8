namespace ETModel
{
    /// <summary>
    /// The magic type a welcome-back bonus is shown with. DigOre is not fixed by any file: it takes
    /// the next value free in MagicType.
    /// </summary>
    public enum WelcomeBackType
    {
        DigOre = 11,
    }
}
