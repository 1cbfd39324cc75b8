/*
 * Pins the area rank service to 1 and sends the caller's subtype unchanged as stype.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class AAreaRankBaseHandler : AAreaRankHandler
    {
        protected override int Service => 1;

        public override int BuildSubType(IPlayServiceProxy handler, int subType)
        {
            return subType;
        }
    }
}
