/*
 * Handler for record type "p15"; all writing and restoring is inherited from ALogRecordHandler.
 */
using ETModel;

namespace ETHotfix
{
    public class CastleTrainCampDrawHightRecordHandler : ALogRecordHandler
    {
        public override string Type => "p15";
    }
}
