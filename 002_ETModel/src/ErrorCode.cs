namespace ETModel
{
    /// <summary>
    /// Error of a response; the network's own codes (102004, 102008, 102010...) sit beside these.
    /// </summary>
    public static class ErrorCode
    {
        public const int ERR_Success = 0;

        /// <summary>
        /// The handler of a request threw; the response's Message carries the exception.
        /// </summary>
        public const int ERR_RpcFail = 102009;
    }
}
