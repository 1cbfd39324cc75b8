/*
 * Keeps a registry of gift-code channels keyed by name. Each channel subclasses IGiftCodeChannel
 * to supply a name, a default language, code redemption and the building of distribution info from
 * arguments. Callers fetch a channel through Get, which returns null for a null, empty or unknown
 * name.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class GiftCodeComponent : SingleComponent<GiftCodeComponent>
    {
        public abstract class IGiftCodeChannel
        {
            /// <summary>渠道名</summary>
            public abstract String Channel { get; }

            /// <summary>默认语言</summary>
            public abstract String DefaultLang { get; }

            /// <summary>使用礼包code</summary>
            public abstract ETTask<DData> UseGiftCode(string server_id, String account, String code);

            public abstract ETTask<string> BuildUserDistInfos(DData args);
        }
        public Dictionary<string, IGiftCodeChannel> Channels = new Dictionary<string, IGiftCodeChannel>();

        public IGiftCodeChannel Get(string name)
        {
            if(string.IsNullOrEmpty(name) || !Channels.TryGetValue(name, out var result))
            {
                return null;
            }

            return result;
        }
    }
}
