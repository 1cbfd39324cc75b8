using System;
using System.Collections.Generic;

namespace ETModel
{
    [ObjectSystem]
    public class ChannelComponentAwakeSystem : AwakeSystem<ChannelComponent>
    {
        public override void Awake(ChannelComponent self)
        {
            self.Load();
        }
    }

    [ObjectSystem]
    public class ChannelComponentLoadSystem : LoadSystem<ChannelComponent>
    {
        public override void Load(ChannelComponent self)
        {
            self.Load();
        }
    }

    /// <summary>
    /// The login channels by name, one instance of every concrete ILoginChannel.
    /// </summary>
    public class ChannelComponent : SingleComponent<ChannelComponent>
    {
        public Dictionary<string, ILoginChannel> Channels = new Dictionary<string, ILoginChannel>();

        /// <summary>
        /// A reload replaces every channel with one built from the current hotfix.
        /// </summary>
        public void Load()
        {
            Channels.Clear();
            foreach (Type type in Game.EventSystem.GetSubclass(typeof(ILoginChannel)))
            {
                ILoginChannel channel = (ILoginChannel)Activator.CreateInstance(type);
                Channels[channel.Channel] = channel;
            }
        }

        /// <summary>
        /// Null for a null or unknown name.
        /// </summary>
        public ILoginChannel Get(string channel)
        {
            if (channel == null)
            {
                return null;
            }
            Channels.TryGetValue(channel, out ILoginChannel rtn);
            return rtn;
        }

        /// <summary>
        /// Whether the server's login config lets the channel in; a config without a channel list
        /// lets every channel in.
        /// </summary>
        public bool IsEnable(string channel)
        {
            return App.Config.LoginServer.IsValidChannel(channel);
        }
    }
}
