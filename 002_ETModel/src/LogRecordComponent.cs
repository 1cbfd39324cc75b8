/*
 * Keeps named log-record handlers, and disposes each of them when the component is disposed.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class LogRecordComponent : SingleComponent<LogRecordComponent>
    {
        public Dictionary<string, ILogRecordHandler> Handlers = new Dictionary<string, ILogRecordHandler>();

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Every handler is disposed before the map is cleared, so none is left holding
            // resources.
            foreach (var h in Handlers)
            {
                h.Value.Dispose();
            }
            Handlers.Clear();
        }
    }
}
