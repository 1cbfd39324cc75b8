/*
 * An ObjectSystem hook that forwards the CastlePeakComponent load event to CastlePeakSystem.Load.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class CastlePeakComponentLoadSystem : LoadSystem<CastlePeakComponent>
    {
	    public override void Load(CastlePeakComponent self)
	    {
		    CastlePeakSystem.Load(self);
	    }
	}
}
