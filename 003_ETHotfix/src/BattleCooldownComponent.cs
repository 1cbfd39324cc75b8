/*
 * Tracks named countdowns per long id and ticks them from a battle frame timer. Awake subscribes
 * the component's Update to the timer's BattleFrameUpdate event. Each frame, Update walks every
 * stored CoolDownInfo and calls its Update, which takes a fixed 0.2 off RemainTime and raises
 * OnComplete once RemainTime reaches zero or below. Cooldowns sit in a two-level dictionary keyed
 * by id, then name, filled by AddCoolDownInfo and read by GetCoolDownInfo. Nothing here removes a
 * finished entry, so a caller reuses it through Reset.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    //冷却信息
    public class CoolDownInfo
    {
        public string Name { get; }             //CD名称
        public float Interval { get; }          //间隔
        public float RemainTime { get; private set; }     //剩余时间
        public bool IsDone { get; private set; }          //是否完成

        public event CoolDownComplete OnComplete;           //冷却完成事件

        public CoolDownInfo(string name, float interval)
        {
            Name = name;
            Interval = interval;
            RemainTime = interval;
            IsDone = false;
        }

        public void OffSet(float offset)
        {
            // The result is clamped to 0..Interval, so a negative offset lengthens the wait but
            // never past one full interval: with Interval 2 and RemainTime 1.5, OffSet(-1) gives
            // 2, not 2.5. It never sets IsDone or raises OnComplete; a value clamped to 0
            // completes on the next Update.
            RemainTime -= offset;
            RemainTime = Math.Max(RemainTime, 0);
            RemainTime = Math.Min(RemainTime, Interval);
        }

        public void Reset()
        {
            // Clearing IsDone lets Update count down again, and handlers already on OnComplete
            // stay attached.
            RemainTime = Interval;
            IsDone = false;
        }

        public void Update()
        {
            if (IsDone) return;

            // The step is fixed per call and does not depend on real frame time: Interval 0.5
            // leaves 0.3, then 0.1, then -0.1, so it completes on the third call.
            RemainTime -= 0.2f;

            if (RemainTime > 0)
            {
                return;
            }

            // IsDone is set before the event is raised, so handlers see the finished state, and
            // later calls return at the top until Reset.
            IsDone = true;

            OnComplete?.Invoke(this);
        }
    }

    //战斗冷却组件(CD)，不考虑加速
    public class BattleCoolDownComponent : BattleComponent
    {
        //帧组件
        public BattleFrameTimerComponent BattleFrame;

        public Dictionary<long, Dictionary<string, CoolDownInfo>> CoolDownInfos = new Dictionary<long, Dictionary<string, CoolDownInfo>>();

        //根据战斗组件初始化
        public void Awake(BattleFrameTimerComponent battleFrame)
        {
            BattleFrame = battleFrame;

            // Calling Awake a second time would add Update again and tick every cooldown more than
            // once per frame.
            BattleFrame.BattleFrameUpdate += Update;
        }

        protected override void OnDisposed()
        {
            if (BattleFrame != null)
            {
                BattleFrame.BattleFrameUpdate -= Update;
            }
            // After this CoolDownInfos is null, so the component must not be used to add or read
            // cooldowns.
            CoolDownInfos.Clear();
            CoolDownInfos = null;
        }

        // Reused each frame for the copies that Update iterates.
        private readonly List<Dictionary<string, CoolDownInfo>> m_UpdatingIds = new List<Dictionary<string, CoolDownInfo>>();
        private readonly List<CoolDownInfo> m_UpdatingInfos = new List<CoolDownInfo>();

        //每帧更新
        private void Update()
        {
            m_UpdatingIds.Clear();
            m_UpdatingIds.AddRange(CoolDownInfos.Values);
            foreach (var infos in m_UpdatingIds)
            {
                // Copies are iterated, so an OnComplete handler may add cooldowns
                // while this loop runs.
                m_UpdatingInfos.Clear();
                m_UpdatingInfos.AddRange(infos.Values);
                foreach (var info in m_UpdatingInfos)
                {
                    info?.Update();
                }
            }
        }

        //为ID增加CD信息
        public CoolDownInfo AddCoolDownInfo(long id, string name, float interval, CoolDownComplete onComplete = null)
        {
            var cdInfo = new CoolDownInfo(name, interval);
            cdInfo.OnComplete += onComplete;
            return AddCoolDownInfo(id, cdInfo);
        }

        //直接添加CDInfo
        public CoolDownInfo AddCoolDownInfo(long id, CoolDownInfo info)
        {
            if (CoolDownInfos.TryGetValue(id, out var dict))
            {
                // Dictionary.Add throws if the name already exists under this id, but different
                // ids may use the same name.
                dict.Add(info.Name, info);
            }
            else
            {
                CoolDownInfos.Add(id, new Dictionary<string, CoolDownInfo>() { { info.Name, info } });
            }

            return info;
        }

        //获取CD信息
        public CoolDownInfo GetCoolDownInfo(long id, string name)
        {
            // Returns null when either the id or the name under it is absent.
            if (!CoolDownInfos.TryGetValue(id, out var dict))
            {
                return null;
            }

            if (!dict.TryGetValue(name, out var info))
            {
                return null;
            }

            return info;
        }

    }
}
