namespace ETModel
{
    /// <summary>
    /// A part of a domain saved under its own DataKey: an object or a container, which reports its
    /// changes to the domain and exports and flushes them when the domain saves.
    /// </summary>
    public interface ISyncableObject
    {
        string DataKey { get; }

        void Init();

        void Dispose();

        DData GetReadOnlyData();

        void Refresh(DData db, bool incremental);

        DData ExportToSync();

        DData ExportToUpdate();

        void Flush();

        ETTask FlushAsync();

        ETTask FlushAsync(DData dirty);
    }
}
