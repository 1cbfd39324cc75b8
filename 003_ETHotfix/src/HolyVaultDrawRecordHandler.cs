/*
 * Handler for record type "p21"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class HolyVaultDrawRecordHandler : ALogRecordHandler
    {
        public override string Type => "p21";
    }
}
