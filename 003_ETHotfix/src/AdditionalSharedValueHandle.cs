/*
 * Connects the behaviour tree blackboard with the fixed-point types Fix64 and Fix3. One method
 * copies a shared value's content into a blackboard key. The other wraps a raw value in the
 * matching shared-value class. Both choose the branch by comparing the type's ToString text with
 * "Fix64" and "Fix3", and both log an error for any other type.
 */
using System;
using NPBehave;

namespace ETHotfix
{
    public class AdditionalSharedValueHandle : ISharedValueHandle
    {
        public void SetTargetBlackboardUseBlackboardValue(ASharedValue blackboardValue, Blackboard blackboard, string key)
        {
            // If the type name matches but the cast fails, the blackboard is left unchanged and
            // nothing is logged.
            switch (blackboardValue.ValueType.ToString())
            {
                case "Fix64":
                {
                    var val = blackboardValue as SharedFix64;
                    if (val != null)
                    {
                        blackboard.Set(key, val.GetValue());
                        return;
                    }

                    break;
                }
                case "Fix3":
                {
                    var val = blackboardValue as SharedFix3;
                    if (val != null)
                    {
                        blackboard.Set(key, val.GetValue());
                        return;
                    }

                    break;
                }
                default:
                    Log.Error($"SetTargetBlackboardUseBlackboardValue: {blackboardValue.ValueType} not support!");
                    break;
            }
        }
        
        /// <summary>
        /// Logs an error and returns null when T is neither of the two supported types.
        /// </summary>
        public ASharedValue AutoCreateBlackboardValueFromTValue<T>(T value)
        {
            var blackboardValueTypeStr = typeof(T).ToString();
            switch (blackboardValueTypeStr)
            {
                case "Fix64":
                    return SharedValueHelper.SetValue<T>(new SharedFix64(), value);
                case "Fix3":
                    return SharedValueHelper.SetValue<T>(new SharedFix3(), value);
                default:
                    Log.Error($"AutoCreateBlackboardValueFromTValue: {blackboardValueTypeStr} not support!");
                    return null;
            }
        }
    }
}
