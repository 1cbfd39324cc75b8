/*
 * Store that reuses StoreQian entirely and only changes its name to emall.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using ETModel;

namespace ETHotfix
{
    public class StoreEmall : StoreQian
    {
        public override string Name => "emall";
    }
}
