/*
 * Handler for record type "p8"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class WishDraw2RecordHandler : ALogRecordHandler
    {
        public override string Type => "p8";
    }
}
