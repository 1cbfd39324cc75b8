namespace ETModel
{
    /// <summary>
    /// Marks a battle server started for testing; nothing is prepared on awake.
    /// </summary>
    public class BattleServerTestComponent : Component
    {
        public void Awake()
        {
        }
    }
}
