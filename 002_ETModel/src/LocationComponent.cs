namespace ETModel
{
    /// <summary>
    /// The location server's record of where each actor lives.
    /// </summary>
    public class LocationComponent : SingleComponent<LocationComponent>
    {
    }
}
