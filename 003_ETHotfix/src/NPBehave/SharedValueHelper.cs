namespace NPBehave
{
    /// <summary>
    /// Moves values between shared values (the typed values a tree file carries) and blackboards.
    /// </summary>
    public static class SharedValueHelper
    {
        private static ISharedValueHandle s_Handle;

        /// <summary>
        /// The handle registered last is the one used.
        /// </summary>
        public static void RegisterSharedValueHandle(ISharedValueHandle handle)
        {
            s_Handle = handle;
        }

        /// <summary>
        /// Sets value into sharedValue when it holds a T and returns sharedValue.
        /// </summary>
        public static ASharedValue SetValue<T>(ASharedValue sharedValue, T value)
        {
            if (sharedValue is ASharedValueBase<T> typed)
            {
                typed.SetValueFrom(value);
            }
            else
            {
                Log.Error($"SetValue: {sharedValue?.ValueType} does not hold a {typeof(T)}");
            }
            return sharedValue;
        }

        public static void SetBlackboardValue(ASharedValue sharedValue, Blackboard blackboard, string key)
        {
            if (s_Handle == null)
            {
                Log.Error($"no shared value handle registered for {key}");
                return;
            }
            s_Handle.SetTargetBlackboardUseBlackboardValue(sharedValue, blackboard, key);
        }
    }
}
