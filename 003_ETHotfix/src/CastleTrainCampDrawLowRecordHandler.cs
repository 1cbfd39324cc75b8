/*
 * Handler for record type "p14"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class CastleTrainCampDrawLowRecordHandler : ALogRecordHandler
    {
        public override string Type => "p14";
    }
}
