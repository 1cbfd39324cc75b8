/*
 * Handler for record type "p7"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class WishDrawRecordHandler : ALogRecordHandler
    {
        public override string Type => "p7";
    }
}
