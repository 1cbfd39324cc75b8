namespace ETModel
{
    /// <summary>
    /// What a role command's deduct value stands for.
    /// </summary>
    public enum DeductType
    {
        /// <summary>
        /// A cooldown of the command.
        /// </summary>
        CD,
        /// <summary>
        /// A cost of the feature the command runs.
        /// </summary>
        Feature,
    }
}
