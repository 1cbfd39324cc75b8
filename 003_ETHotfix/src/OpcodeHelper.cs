namespace ETHotfix
{
    /// <summary>
    /// The push ids the GM commands send to clients.
    /// </summary>
    public static class OpcodeHelper
    {
        public const ushort MSG_G2C_GM_COMMAND = MSGID.MSG_GM_COMMAND;
    }
}
