namespace ETModel
{
    /// <summary>
    /// WebSocket load-test client; created with the address of the server to test.
    /// </summary>
    public class WebSocketBenchmarkComponent : Component
    {
    }
}
