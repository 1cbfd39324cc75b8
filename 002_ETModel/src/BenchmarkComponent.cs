namespace ETModel
{
    /// <summary>
    /// Load-test client; created with the address of the server to test.
    /// </summary>
    public class BenchmarkComponent : Component
    {
    }
}
