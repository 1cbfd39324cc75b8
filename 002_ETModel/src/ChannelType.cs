/*
 * Says which side opened a channel; Connect is 0 and the default.
 */
namespace ETModel
{
    public enum ChannelType
    {
        Connect,
        Accept,
    }
}
