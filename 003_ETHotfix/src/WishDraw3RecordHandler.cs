/*
 * Handler for record type "p9"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class WishDraw3RecordHandler : ALogRecordHandler
    {
        public override string Type => "p9";
    }
}
