/*
 * Handler for record type "p19"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class ZoneCupRecordHandler : ALogRecordHandler
    {
        public override string Type => "p19";
    }
}
