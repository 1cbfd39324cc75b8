/*
 * Handler for record type "p24"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class ThroneDrawRecordHandler : ALogRecordHandler
    {
        public override string Type => "p24";
    }
}
