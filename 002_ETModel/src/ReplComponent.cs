namespace ETModel
{
    /// <summary>
    /// The REPL of the process; Options carries the writer that command output goes to.
    /// </summary>
    public class ReplComponent : SingleComponent<ReplComponent>
    {
        public ReplOptions Options;
    }
}
