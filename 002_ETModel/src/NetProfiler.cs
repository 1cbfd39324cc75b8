/*
 * Counts network traffic in debug builds, grouped by a type string into Profiler instances created
 * on first use. Each Profiler keeps total bytes received and sent and, for each message name,
 * summed bytes and call counts. Show prints either the totals or a breakdown per message with the
 * average size. The static entry points carry Conditional("DEBUG"), so calls to them are removed
 * from builds without DEBUG, and they also return early while Enable is false.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace ETModel
{
    public class NetProfiler
    {
        public class Profiler
        {
            public string Type;
            /// <summary>
            /// Byte sums per message name; the matching Times dictionaries count calls under the
            /// same keys, so Show can divide one by the other.
            /// </summary>
            private Dictionary<string, long> m_RecvDatas = new Dictionary<string, long>();
            private Dictionary<string, long> m_SendDatas = new Dictionary<string, long>();

            private Dictionary<string, int> m_RecvTimes = new Dictionary<string, int>();
            private Dictionary<string, int> m_SendTimes = new Dictionary<string, int>();

            private long m_RecvSize;
            private long m_SendSize;

            public Profiler(string type)
            {
                Type = type;
            }

            public void Send(long size)
            {
                m_SendSize += size;
            }

            public void Recv(long size)
            {
                m_RecvSize += size;
            }

            /// <summary>
            /// In the "common" profiler this overload grows only the per-message tables, and the
            /// total rises only through the size-only overload; for any other type the size is
            /// added to the total here too.
            /// </summary>
            public void Send(string message, long size)
            {
                CollectionHelper.AddValue(m_SendDatas, message, size);
                CollectionHelper.AddValue(m_SendTimes, message, 1);
                if (Type != COMMON)
                {
                    Send(size);
                }
            }

            public void Recv(string message, long size)
            {
                CollectionHelper.AddValue(m_RecvDatas, message, size);
                CollectionHelper.AddValue(m_RecvTimes, message, 1);
                if (Type != COMMON)
                {
                    Recv(size);
                }
            }

            public string Show(bool detail = false)
            {
                if (!detail)
                {
                    return "Recv:" + FormatSize(m_RecvSize) + "  Send:" + FormatSize(m_SendSize);
                }
                StringBuilder sb = new StringBuilder();
                sb.AppendLine();
                sb.AppendLine($"Recv:{FormatSize(m_RecvSize)}");
                foreach (var kv in m_RecvDatas)
                {
                    // The average is the summed bytes divided by the call count using integer
                    // division, e.g. 3000 bytes over 4 calls shows 750Byte.
                    int time = m_RecvTimes[kv.Key];
                    sb.AppendLine($"{kv.Key}:{FormatSize(kv.Value)} {time} {FormatSize(kv.Value / time)}");
                }
                sb.AppendLine();
                sb.AppendLine($"Send:{FormatSize(m_SendSize)}");
                foreach (var kv in m_SendDatas)
                {
                    int time = m_SendTimes[kv.Key];
                    sb.AppendLine($"{kv.Key}:{FormatSize(kv.Value)} {time} {FormatSize(kv.Value / time)}");
                }
                return sb.ToString();
            }
        }

        private const string COMMON = "common";
        private const int UNIT_KB = 1024;
        private const int UNIT_MB = 1024 * 1024;
        /// <summary>
        /// Starts from App.DebugTrue(); as a public static field it can be switched at runtime.
        /// </summary>
        public static bool Enable = App.DebugTrue();
        private static Dictionary<string, Profiler> s_Profiler = new Dictionary<string, Profiler>();

        [Conditional("DEBUG")]
        public static void Send(long size, string type = COMMON)
        {
            if (!Enable) return;
            Take(type).Send(size);
        }

        [Conditional("DEBUG")]
        public static void Recv(long size, string type = COMMON)
        {
            if (!Enable) return;
            Take(type).Recv(size);
        }

        [Conditional("DEBUG")]
        public static void Send(string message, long size, string type = COMMON)
        {
            if (!Enable) return;
            Take(type).Send(message, size);
        }

        [Conditional("DEBUG")]
        public static void Recv(string message, long size, string type = COMMON)
        {
            if (!Enable) return;
            Take(type).Recv(message, size);
        }

        /// <summary>
        /// Creates and stores a profiler for a type it has not seen, so later Show or Get calls
        /// find it; Get on its own never creates one.
        /// </summary>
        private static Profiler Take(string type)
        {
            if (!s_Profiler.TryGetValue(type, out var profiler))
            {
                profiler = new Profiler(type);
                s_Profiler[type] = profiler;
            }
            return profiler;
        }

        /// <summary>
        /// Returns null when nothing has been recorded under the type yet.
        /// </summary>
        public static string Show(bool detail = false, string type = COMMON)
        {
            return Get(type)?.Show(detail);
        }

        public static string ShowAll(bool detail = false)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var kv in s_Profiler)
            {
                sb.AppendLine($"{kv.Key} => {kv.Value.Show(detail)}");
            }
            return sb.ToString();
        }

        public static Profiler Get(string type = COMMON)
        {
            if (s_Profiler.TryGetValue(type, out var info))
            {
                return info;
            }
            return null;
        }

        public static void Remove(string type = COMMON)
        {
            s_Profiler.Remove(type);
        }

        /// <summary>
        /// Chooses the unit by the 1024 and 1024*1024 thresholds and prints at most two decimals:
        /// 512 gives "512Byte", 1536 gives "1.5Kb", 3145728 gives "3Mb".
        /// </summary>
        private static string FormatSize(long size)
        {
            if (size < UNIT_KB)
            {
                return $"{size}Byte";
            }
            if (size < UNIT_MB)
            {
                return $"{(1.0 * size / UNIT_KB):0.##}Kb";
            }
            return $"{(1.0 * size / UNIT_MB):0.##}Mb";
        }
    }
}
