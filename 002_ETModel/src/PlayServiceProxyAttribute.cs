/*
 * Class attribute naming an app type and a service id; multiple uses let one class serve several
 * pairs.
 */
using System;

namespace ETModel
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PlayServiceProxyAttribute : BaseAttribute
    {
        public readonly AppType AppType;
        public readonly int Service;

        public PlayServiceProxyAttribute(AppType appType, int service)
        {
            AppType = appType;
            Service = service;
        }
    }
}
