/*
 * Builds pooled attribute entries: every Create overload starts from the parameterless Create,
 * which calls Take, and then fills type, key, value and flags, with the longer overloads chaining
 * through shorter ones. A string key is resolved to its int through AttrType.GetType, and an int
 * key to its name through AttrType.GetName, so Key and KeyStr are both set either way. Dispose
 * clears every field before calling the base Dispose, so an instance handed out again never
 * carries old values.
 */
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    public class AttribCfg : Pool<AttribCfg>
    {
        public long AttribType;
        public int Key;
        public string KeyStr;
        public int SubKey;
        public Fix64 Value;
		public bool IsTemp;
		public bool IsEvent;//用于触发有事件效果的玩法，一些没有事件的逻辑的出来与其会触发很多事件，不如直接不管

        public override void Dispose()
        {
            AttribType = 0;
            Key = 0;
            KeyStr = string.Empty;
            SubKey = 0;
            Value = Fix64.zero;
            IsTemp = false;
            IsEvent = false;
			base.Dispose();
        }

        /// <summary>
        /// Every other overload ends up here, so this is the only place an instance is obtained.
        /// </summary>
        public static AttribCfg Create()
        {
            var o = Take();
            return o;
        }

        /// <summary>
        /// isEvent defaults to false; SubKey and IsTemp stay as the parameterless Create left them.
        /// </summary>
        public static AttribCfg Create(long aType, string key, Fix64 value)
        {
            return Create(aType, key, value, false);
        }

        /// <summary>
        /// Same defaults as the string form, but KeyStr comes from AttrType.GetName instead of the
        /// caller.
        /// </summary>
        public static AttribCfg Create(long aType, int key, Fix64 value)
        {
            return Create(aType, key, value, false);
        }

        public static AttribCfg Create(long aType, string key, Fix64 value, bool isEvent)
        {
            var o = Create();
            o.AttribType = aType;
            o.Key = AttrType.GetType(key);
            o.KeyStr = key;
            o.Value = value;
            o.IsEvent = isEvent;
            return o;
        }
        public static AttribCfg Create(long aType, int key, Fix64 value, bool isEvent)
        {
            var o = Create();
            o.AttribType = aType;
            o.Key = key;
            o.KeyStr = AttrType.GetName(key);
            o.Value = value;
            o.IsEvent = isEvent;
            return o;
        }

        /// <summary>
        /// SubKey is set only after the four-argument string overload has resolved Key and KeyStr.
        /// </summary>
        public static AttribCfg Create(long aType, string key, int subKey, Fix64 value, bool isEvent)
        {
            var o = Create(aType, key, value, isEvent);
            o.SubKey = subKey;
            return o;
        }
        
        public static AttribCfg Create(long aType, int key, int subKey, Fix64 value, bool isEvent)
        {
            var o = Create(aType, key, value, isEvent);
            o.SubKey = subKey;
            return o;
        }

        /// <summary>
        /// IsTemp is set after the base fields, and SubKey keeps the value from the parameterless
        /// Create.
        /// </summary>
        public static AttribCfg Create(long aType, string key, Fix64 value, bool isEvent, bool isTemp)
        {
            var o = Create(aType, key, value, isEvent);
            o.IsTemp = isTemp;
            return o;
        }
        
        public static AttribCfg Create(long aType, int key, Fix64 value, bool isEvent, bool isTemp)
        {
            var o = Create(aType, key, value, isEvent);
            o.IsTemp = isTemp;
            return o;
        }
        
        /// <summary>
        /// Chains three steps: key, value and flag, then SubKey, then IsTemp; for example (t, 7, 2,
        /// v, true, true) yields Key 7, KeyStr from GetName(7), SubKey 2, IsEvent and IsTemp both
        /// true.
        /// </summary>
        public static AttribCfg Create(long aType, int key, int subKey, Fix64 value, bool isEvent, bool isTemp)
        {
            var o = Create(aType, key, subKey, value, isEvent);
            o.IsTemp = isTemp;
            return o;
        }
        
        public static AttribCfg Create(long aType, string key, int subKey, Fix64 value, bool isEvent, bool isTemp)
        {
            var o = Create(aType, key, subKey, value, isEvent);
            o.IsTemp = isTemp;
            return o;
        }
    }
}
