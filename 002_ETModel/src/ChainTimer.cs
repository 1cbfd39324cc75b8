/*
 * Fires a handler at a chain of nodes, each an offset from a start time paired with an integer
 * state. The chain runs once, or repeats every configured interval for a limited or unlimited
 * number of loops. It is configured fluently with SetTime, SetNodes or AddNode/AppendNode,
 * optional interval, loop, offset and handler setters, then Start, which works once until Dispose.
 * Initialize works out StartTime and EndTime for the current period and which node counts as
 * reached. Update then asks TimerComponent for a one-shot callback at the next node, and OnTimer
 * advances the shared m_Index, runs the handler and schedules again.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace ETModel
{
    /// <summary>
    /// 定时器链
    /// </summary>
    public class ChainTimer
    {
        #region static ---------------------

        public static ChainTimer Create(string name)
        {
            return new ChainTimer(name);
        }

        #endregion ---------------------

        public string Name { get; private set; }
        /// <summary>
        /// Gives the state of the last node reached, or 0 while m_Index is -1 before the first
        /// node.
        /// </summary>
        public int State
        {
            get
            {
                if (m_Index >= 0) return m_States[m_Index];
                return 0;
            }
        }
        public int Index { get { return m_Index; } }
        public int Count { get { return m_Nodes.Count; } }
        public long Now { get { return Date.Now; } }
        public long NextTime { get { return m_NextTime; } }
        /// <summary>
        /// A positive interval makes the chain repeat each period; otherwise it runs once.
        /// </summary>
        public bool IsLoopsType { get { return m_Interval > 0; } }
        public string StartTimeDesc { get { return Date.GetTimeDesc(StartTime, "yyyyMMddHHmmss"); } }
        public string EndTimeDesc { get { return Date.GetTimeDesc(EndTime, "yyyyMMddHHmmss"); } }
        public string NextTimeDesc { get { return Date.GetTimeDesc(m_NextTime, "yyyyMMddHHmmss"); } }
        public string PrevLoopsTimeDesc { get { return Date.GetTimeDesc(PrevLoopsTime, "yyyyMMddHHmmss"); } }
        public string NextLoopsTimeDesc { get { return Date.GetTimeDesc(NextLoopsTime, "yyyyMMddHHmmss"); } }
        /// <summary>
        /// Both of these properties throw on an empty chain.
        /// </summary>
        public int LastState { get { return m_States[m_States.Count - 1]; } }
        public int LastNode { get { return m_Nodes[m_Nodes.Count - 1]; } }
        public long PrevLoopsTime { get; private set; }
        public long NextLoopsTime { get; private set; }
        public long StartTime { get; private set; }
        public long EndTime { get; private set; }
        public int Loops { get; private set; }
        public int MaxLoops { get { return m_MaxLoops; } }

        private System.Action<ChainTimer> m_Handler;
        private System.Func<ChainTimer, ETTask> m_AsyncHandler;

        /// <summary>
        /// The two lists run in parallel: m_Nodes holds offsets from StartTime and m_States holds
        /// the state of the node at the same index. The first offset must be 0.
        /// </summary>
        private readonly List<int> m_Nodes = new List<int>();
        private readonly List<int> m_States = new List<int>();

        /// <summary>
        /// These hold the configured range from SetTime, while the StartTime and EndTime properties
        /// hold the range of the current period.
        /// </summary>
        private long m_StartTime;
        private long m_EndTime;
        private int m_Interval;
        private int m_MaxLoops;
        private TimeUnitType m_IntervalUnit;
        private int m_Offset;

        private long m_NextTime;
        private long m_TimerId;
        /// <summary>
        /// Index of the last node reached, or -1 before any.
        /// </summary>
        private int m_Index;

        private bool m_Activated;

        private bool m_Debug;
        private bool m_SkipNode;
        private bool m_SkipLoops;

        public DateMgr Date;
        public TimerComponent Timer;

        private ChainTimer(string name)
        {
            Name = name;
            Date = DateMgr.Game;
        }

        public void Dispose()
        {
            // Clears activation so a later Start is allowed, and cancels any pending timer.
            m_Activated = false;
            if (m_TimerId != 0)
            {
                Timer.Remove(m_TimerId);
                m_TimerId = 0;
            }
        }

        #region config --------------------

        public ChainTimer SetTime(string startTime, string endTime = null)
        {
            // An empty start means the start of the current day according to DateMgr; an empty end
            // stays 0.
            m_StartTime = string.IsNullOrEmpty(startTime) ? Date.GetDayStartTime() : Date.GetTime(startTime, "yyyyMMddHHmmss");
            m_EndTime = string.IsNullOrEmpty(endTime) ? 0 : Date.GetTime(endTime, "yyyyMMddHHmmss");
            return this;
        }

        public ChainTimer SetTime(long startTime, long endTime = 0)
        {
            m_StartTime = startTime;
            m_EndTime = endTime;
            return this;
        }

        /// <summary>
        /// Without states, node i gets state i+1, so nodes {0, 60, 120} get states {1, 2, 3}. Given
        /// states are used as they are, with no length check.
        /// </summary>
        public ChainTimer SetNodes(IEnumerable<int> nodes, IEnumerable<int> states = null)
        {
            m_Nodes.Clear();
            m_Nodes.AddRange(nodes);
            m_States.Clear();
            if (states != null) m_States.AddRange(states);
            else
            {
                for (int i = 1, count = m_Nodes.Count; i <= count; i++)
                    m_States.Add(i);
            }
            return this;
        }

        /// <summary>
        /// interval is the absolute offset from the start. A state of 0 or less becomes the
        /// previous state plus one, or 1 for the first node.
        /// </summary>
        public ChainTimer AddNode(int interval, int state = 0)
        {
            if (m_Nodes.Count == 0)
            {
                m_Nodes.Add(interval);
                m_States.Add(state > 0 ? state : 1);
            }
            else
            {
                m_Nodes.Add(interval);
                m_States.Add(state > 0 ? state : m_States[m_States.Count - 1] + 1);
            }
            return this;
        }

        /// <summary>
        /// Like AddNode, but interval is added to the previous offset: AppendNode(0),
        /// AppendNode(60), AppendNode(30) gives offsets 0, 60, 90 and states 1, 2, 3.
        /// </summary>
        public ChainTimer AppendNode(int interval, int state = 0)
        {
            if (m_Nodes.Count == 0)
            {
                m_Nodes.Add(interval);
                m_States.Add(state > 0 ? state : 1);
            }
            else
            {
                m_Nodes.Add(m_Nodes[m_Nodes.Count - 1] + interval);
                m_States.Add(state > 0 ? state : m_States[m_States.Count - 1] + 1);
            }
            return this;
        }

        public ChainTimer SetInterval(int interval, TimeUnitType unit = TimeUnitType.Second)
        {
            m_Interval = interval;
            m_IntervalUnit = unit;
            return this;
        }

        public ChainTimer SetLoops(int loops)
        {
            m_MaxLoops = loops;
            return this;
        }

        public ChainTimer SetOffset(int millisecond)
        {
            m_Offset = millisecond;
            return this;
        }

        public ChainTimer SetHandler(System.Func<ChainTimer, ETTask> asyncHandler)
        {
            m_AsyncHandler = asyncHandler;
            return this;
        }

        public ChainTimer SetHandler(System.Action<ChainTimer> handler)
        {
            m_Handler = handler;
            return this;
        }

        public ChainTimer ConfigDebug(bool debug)
        {
            m_Debug = debug;
            return this;
        }

        public ChainTimer ConfigSkipNode(bool skip)
        {
            m_SkipNode = skip;
            return this;
        }

        public ChainTimer ConfigSkipLoop(bool skip)
        {
            m_SkipLoops = skip;
            return this;
        }

        #endregion ---------------------

        #region action -----------------

        /// <summary>
        /// Starts at the current period with no initial state; IndexOf(-1) yields -1 unless some
        /// node uses state -1.
        /// </summary>
        public void Start()
        {
            Start(0L, -1);
        }

        /// <summary>
        /// A positive initTime fixes the period start of a looping chain; initState selects the
        /// node treated as already reached.
        /// </summary>
        public void Start(long initTime, int initState)
        {
            Initialize(initTime, initState);
            Update(true);
        }

        public int GetNode(int index)
        {
            return m_Nodes[index];
        }

        public int GetState(int index)
        {
            return m_States[index];
        }

        /// <summary>
        /// Throws when no node has that state, because IndexOf returns -1.
        /// </summary>
        public int GetStateNode(int state)
        {
            var index = m_States.IndexOf(state);
            return m_Nodes[index];
        }

        public long GetNodeTime()
        {
            // Before the first node, this reports the current time.
            if (m_Index >= 0) return StartTime + m_Nodes[m_Index];
            return Now;
        }

        public long GetNodeTime(int index)
        {
            return StartTime + m_Nodes[index];
        }

        public string GetNodeTimeDesc()
        {
            return Date.GetTimeDesc(GetNodeTime(), "yyyyMMddHHmmss");
        }

        public string GetNodeTimeDesc(int index)
        {
            return Date.GetTimeDesc(GetNodeTime(index), "yyyyMMddHHmmss");
        }

        /// <summary>
        /// Returns 0 when the state is absent.
        /// </summary>
        public long GetStateTime(int state)
        {
            var index = m_States.IndexOf(state);
            if (index < 0) return 0;
            return StartTime + m_Nodes[index];
        }

        public string GetStateTimeDesc(int state)
        {
            return Date.GetTimeDesc(GetStateTime(state), "yyyyMMddHHmmss");
        }

        public int GetTimeState(long time)
        {
            // Only an exact offset match counts, and the time difference is cast to int.
            var offset = (int)(time - StartTime);
            if (offset < 0) return -1;
            var index = m_Nodes.IndexOf(offset);
            if (index < 0) return -1;
            return m_States[index];
        }

        public int GetLastTimeState(long time)
        {
            var offset = (int)(time - StartTime);
            if (offset < 0) return -1;
            var index = m_Nodes.LastIndexOf(offset);
            if (index < 0) return -1;
            return m_States[index];
        }

        /// <summary>
        /// time is an offset from StartTime; this returns the state of the last node whose offset
        /// is not above it. Example with offsets {0, 60, 120} and states {1, 2, 3}: FindState(75)
        /// gives 2, and FindState(-5) gives 0.
        /// </summary>
        public int FindState(int time)
        {
            var findex = -1;
            foreach (var node in m_Nodes)
            {
                if (time < node) break;
                findex++;
            }
            if (findex >= 0) return m_States[findex];
            return 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsGreater(int state)
        {
            // An absent state has position -1, so this is true as soon as any node is reached.
            return m_Index > m_States.IndexOf(state);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsGreaterOrEqual(int state)
        {
            return m_Index >= m_States.IndexOf(state);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInRange(int begin, int end)
        {
            return m_Index >= m_States.IndexOf(begin) && m_Index <= m_States.IndexOf(end);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInRangeNoEnd(int begin, int end)
        {
            return m_Index >= m_States.IndexOf(begin) && m_Index < m_States.IndexOf(end);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetLastNode()
        {
            return m_Nodes[m_Nodes.Count - 1];
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetFirstNode()
        {
            return m_Nodes[0];
        }

        private void Initialize(long initTime, int initState)
        {
            // m_Activated is set before the checks below, so Start works only once until Dispose
            // clears the flag.
            if (m_Activated) throw new System.InvalidOperationException($"[{nameof(ChainTimer)}:{Name}] already started !!!");
            m_Activated = true;
            if (Timer == null) Timer = Game.Scene.GetComponent<TimerComponent>();

            StartTime = initTime;
            m_Index = m_States.IndexOf(initState);

            // An empty chain fails here with an index exception.
            if (GetFirstNode() != 0) throw new Exception("First node value must be 0.");

            if (IsLoopsType)
            {
                // A looping chain needs a positive configured start, because the period count is
                // measured from it.
                if (m_StartTime <= 0) throw new Exception("Periodic event start time can't be 0.");
                else if (m_MaxLoops > 0 && m_EndTime <= 0)
                {
                    m_EndTime = GetOffsetTime(m_StartTime, m_MaxLoops);
                }
                // Without initTime, the current period is derived from the present time. Otherwise
                // initTime is taken as the period start, and Loops counts the periods from the
                // configured start to it.
                if (StartTime <= 0)
                {
                    RefreshLoops();
                }
                else
                {
                    EndTime = StartTime + GetLastNode();
                    NextLoopsTime = GetOffsetTime(StartTime, 1);
                    PrevLoopsTime = GetOffsetTime(StartTime, -1);
                    Loops = CalcPeriods(m_StartTime, StartTime);
                }
            }
            else
            {
                // A one-shot chain ends at its last node offset.
                m_EndTime = m_StartTime + GetLastNode();
                StartTime = m_StartTime;
                EndTime = m_EndTime;
            }

            // Without an initial state, this can skip every node whose time is not after now.
            // Example: start 1000, offsets {0, 60, 120}, now 1070 gives index 1, so the next fire
            // is the node at 1120.
            if (m_Index < 0 && m_SkipNode) // 跳过过去已生效的节点
            {
                var now = Date.Now;
                foreach (var node in m_Nodes)
                {
                    if (StartTime + node > now) break;
                    m_Index++;
                }
            }
        }

        private void Update(bool initialize)
        {
            CalcNextTime(initialize);
            // Nothing is scheduled when CalcNextTime finds no next node (m_NextTime is 0) or after
            // Dispose.
            if (m_NextTime > 0 && m_Activated)
            {
                if (m_Debug) Log.Info($"[{nameof(ChainTimer)}:{Name}({Date.NowFormat})] next execute node is {m_Index + 1}({NextTimeDesc})");
                // Node times are multiplied by 1000 and the millisecond offset is added before
                // calling Timer.Untill; the id is kept so Dispose can cancel it.
                m_TimerId = Timer.Untill(m_NextTime * 1000 + m_Offset, OnTimer, null, null);
            }
        }

        private void CalcNextTime(bool initialize)
        {
            // Looks one node past the last node reached; an m_NextTime of 0 means there is no
            // further fire.
            var index = m_Index + 1;
            m_NextTime = 0;

            if (m_Interval > 0) // 循环类型
            {
                if (index < Count)
                {
                    m_NextTime = StartTime + m_Nodes[index];
                }
                else
                {
                    index = 0;
                    var now = Date.Now;
                    // With skip-loops on, a period that is already over is replaced by the current
                    // one before the next time is chosen.
                    if (EndTime <= now && m_SkipLoops) RefreshLoops();
                    if (now < EndTime)
                    {
                        m_NextTime = StartTime + m_Nodes[index];
                    }
                    else
                    {
                        // Moves on to the next period unless the loop limit is reached; MaxLoops
                        // of 0 or less means no limit. Example: MaxLoops 3 and Loops 2 give loops
                        // 3, which is not below 3, so m_NextTime stays 0 and the chain stops.
                        var loops = Loops + 1;
                        if (m_MaxLoops <= 0 || loops < m_MaxLoops)
                        {
                            var time = GetOffsetTime(StartTime, 1);
                            m_NextTime = time + m_Nodes[index];
                        }
                    }
                }
            }
            else // 单次类型
            {
                if (index < Count)
                {
                    m_NextTime = StartTime + m_Nodes[index];
                }
                else
                {
                    index = 0;
                    // After its last node, a one-shot chain fires again only while now is before
                    // EndTime.
                    if (Date.Now < EndTime)
                    {
                        m_NextTime = StartTime + m_Nodes[index];
                    }
                }
            }
        }

        // 以refTime为起点，按循环次数计算偏移后的时间
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private long GetOffsetTime(long refTime, int loops)
        {
            return Date.GetOffsetTime(refTime, loops * m_Interval, m_IntervalUnit);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetPeriods(long refTime)
        {
            return Date.GetPeriods(refTime, m_Interval, m_IntervalUnit);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int CalcPeriods(long fromTime, long toTime)
        {
            return Date.CalcPeriods(fromTime, toTime, m_Interval, m_IntervalUnit);
        }

        private void RefreshLoops()
        {
            // 当前循环所属区间
            Loops = GetPeriods(m_StartTime);
            // Clamps to the final allowed period: MaxLoops 3 with 5 elapsed periods gives Loops 2.
            if (m_MaxLoops > 0 && Loops >= m_MaxLoops) Loops = m_MaxLoops - 1;
            // StartTime按当前循环次数计算
            StartTime = GetOffsetTime(m_StartTime, Loops);
            // EndTime预设
            EndTime = StartTime + GetLastNode();
            NextLoopsTime = GetOffsetTime(StartTime, 1);
            PrevLoopsTime = GetOffsetTime(StartTime, -1);
        }

        private void Advance()
        {
            m_Index += 1;
            // Moving past the last node wraps to 0. For a looping chain, the new period then
            // starts at m_NextTime, which CalcNextTime set to the next period's first node at
            // offset 0.
            if (m_Index >= Count) m_Index = 0; // 从头开始
            if (m_Index == 0 && IsLoopsType)
            {
                StartTime = m_NextTime;
                EndTime = StartTime + GetLastNode();
                NextLoopsTime = GetOffsetTime(StartTime, 1);
                PrevLoopsTime = GetOffsetTime(StartTime, -1);
                Loops = Date.CalcPeriods(m_StartTime, StartTime, m_Interval, m_IntervalUnit);
            }
        }

        private void OnTimer()
        {
            // Clears the id first because this timer has already fired, so a Dispose call from
            // inside the handler does not try to remove it.
            m_TimerId = 0;
            Advance();
            Execute().Coroutine();
        }

        private async ETVoid Execute()
        {
            if (m_Debug) Log.Info($"[{nameof(ChainTimer)}:{Name}({Date.NowFormat})] execute node {m_Index}({GetNodeTimeDesc()}) with state {State}");

            // The async handler is used when both are set. Handler exceptions are logged, and the
            // next node is still scheduled.
            if (m_AsyncHandler != null)
            {
                try { await m_AsyncHandler(this); }
                catch (Exception e) { Log.Error($"{nameof(ChainTimer)}({Name}/{State}) execute fail with exception:\n{e}"); }
            }
            else if (m_Handler != null)
            {
                try { m_Handler(this); }
                catch (Exception e) { Log.Error($"{nameof(ChainTimer)}({Name}/{State}) execute fail with exception:\n{e}"); }
            }
            Update(false);
        }

        #endregion ----------------------

        public override string ToString()
        {
            return $"[{StartTimeDesc}-{EndTimeDesc}]: " +
                $"state({m_Index}/{State}/{GetNodeTimeDesc()})," +
                $"interval({m_Interval}{m_IntervalUnit}-{Loops}/{m_MaxLoops})," +
                $"timer({NextTimeDesc})," +
                $"timerId({m_TimerId}),";
        }

        public string PrintNodes()
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < Count; i++)
            {
                sb.AppendLine($"{Date.GetTimeDesc(StartTime + GetNode(i), "yyyyMMddHHmmss")}:{GetState(i)}");
            }
            return sb.ToString();
        }
    }
}
