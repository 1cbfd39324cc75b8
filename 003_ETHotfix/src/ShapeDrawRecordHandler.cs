/*
 * Handler for record type "p23"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class ShapeDrawRecordHandler : ALogRecordHandler
    {
        public override string Type => "p23";
    }
}
