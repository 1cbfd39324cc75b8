namespace ETModel
{
    /// <summary>
    /// What a maze remain (MazeRemainsConfig.Achieve) does: 1 and 2 are the team attribute and
    /// castle behaviour kinds MazeBattleField applies; Restore, the heal the maze battle command
    /// applies itself, is fixed by no file and takes the next value.
    /// </summary>
    public static class MazeRemainsAchieveType
    {
        public const int Restore = 3;
    }
}
