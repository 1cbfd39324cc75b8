/*
 * Extension helpers for DData. They deep copy through a JSON-binary round trip, delegate success
 * and error checks to ErrType, and keep a multiplicative accumulator for Fix64 values.
 */
namespace ETHotfix
{
    using ETModel;

    public static class DDataHelper
    {
        public static DData CopyData(this DData target)
        {
            var self = new DData();

            self.CopyEx(target);
            return self;
        }

        public static bool IsSuccess(this DData self) => ErrType.IsSuccess(self);

        public static string GetErrorDesc(this DData self) => ErrType.GetErrorDesc(self);
        public static void CopyEx(this DData self, DData target)
        {
            if (target == null) return;
            // The serialize-then-deserialize round trip gives a separate object graph, so
            // self.Copy reads from that new object rather than from the caller's target.
            var bytes = Serializer.JsonBinary.SerializeUnsafe(target);
            target = Serializer.JsonBinary.Deserialize(ref bytes) as DData;

            self.Copy(target);
        }

        /// <summary>
        /// The first call for a key stores value × hundred. Each later call multiplies the stored
        /// value by value, so passing 2 and then 3 leaves 600.
        /// </summary>
        public static void PlusFix64(this DData self, string key, Fix64 value)
        {
            if (self.ContainsKey(key))
            {
                var lastValue = self.QueryFix64(key);
                self.Set(key, lastValue * value);
            }
            else
            {
                self.Set(key, value * Fix64.hundred);
            }
        }
    }
}
