/*
 * Handler for record type "p6"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class RemnantDrawRecordHandler : ALogRecordHandler
    {
        public override string Type => "p6";
    }
}
