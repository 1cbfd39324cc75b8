namespace ETModel
{
    /// <summary>
    /// The game server's access to the location server.
    /// </summary>
    public class LocationProxyComponent : SingleComponent<LocationProxyComponent>
    {
    }
}
