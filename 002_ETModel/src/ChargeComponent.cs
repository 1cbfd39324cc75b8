namespace ETModel
{
    /// <summary>
    /// Paid orders of the game server; the work is in the hotfix's ChargeComponentSystem.
    /// </summary>
    [HideInHierarchy]
    public class ChargeComponent : SingleComponent<ChargeComponent>
    {
    }
}
