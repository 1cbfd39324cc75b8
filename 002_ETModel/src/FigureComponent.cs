/*
 * Singleton component that holds key sets for syncing to the zone and to the area, the dirty sets
 * that track them, area counts, a data map keyed by string, a shared task and a scanner. On
 * disposal it releases only the scanner.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class FigureComponent : SingleComponent<FigureComponent>
    {
        /// <summary>
        /// The constructor arguments only set the initial capacity; the sets can grow beyond these
        /// sizes.
        /// </summary>
        public HashSet<string> Sync2Zone = new HashSet<string>(353);
        public HashSet<string> Sync2ZoneDirty = new HashSet<string>(353);
        public HashSet<string> ZoneDatas = new HashSet<string>(239);

        public HashSet<string> Sync2Area = new HashSet<string>(239);
        public HashSet<string> Sync2AreaDirty = new HashSet<string>(239);
        public Dictionary<string, int> AreaDatas = new Dictionary<string, int>(239);

        public Dictionary<string, DData> Datas = new Dictionary<string, DData>(521);
        public ShareTask Task;
        public Scanner Scanner;

        protected override void OnDisposed()
        {
            base.OnDisposed();

            Scanner.Dispose();
            Scanner = null;
        }
    }
}
