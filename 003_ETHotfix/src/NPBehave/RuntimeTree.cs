namespace NPBehave
{
    /// <summary>
    /// One running copy of a tree file: its own node data (the caller hands over a copy), the
    /// nodes RuntimeTreeHelper builds from it, and the clock they run on.
    /// </summary>
    public class RuntimeTree
    {
        public string OwnerUnitId { get; }
        public NPBehaveData OwnerData { get; }
        public Clock GetClock { get; }

        private Root m_Root;

        public RuntimeTree(string ownerUnitId, NPBehaveData data, Clock clock)
        {
            this.OwnerUnitId = ownerUnitId;
            this.OwnerData = data;
            this.GetClock = clock;
        }

        public void SetRoot(Root root)
        {
            this.m_Root = root;
        }

        public Root GetRoot()
        {
            return m_Root;
        }

        public Blackboard GetBlackboard()
        {
            return m_Root?.Blackboard;
        }

        public void Start()
        {
            m_Root?.Start();
        }

        public void Stop()
        {
            m_Root?.Stop();
        }
    }
}
