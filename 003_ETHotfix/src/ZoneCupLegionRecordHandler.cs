/*
 * Handler for record type "p20"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class ZoneCupLegionRecordHandler : ALogRecordHandler
    {
        public override string Type => "p20";
    }
}
