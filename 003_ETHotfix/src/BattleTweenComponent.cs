/*
 * Runs the tweens of one battle on that battle's frame clock. Tweens are created through Create,
 * which gives each one the battle's FixedTime as its time source and a zero-delay WaitAsync on the
 * frame timer as its wait between steps. Every BattleFrameUpdate then advances the live tweens and
 * removes null or completed ones. Disposal unsubscribes from the timer and kills and disposes any
 * tweens that are still in the list.
 */
using System.Collections.Generic;
using ETModel;
using Object = System.Object;

namespace ETHotfix {
    public class BattleTweenComponent : BattleComponent {
        private BaseBattleField m_BattleField;

        private List<Tween> m_Tweens;
        protected override void OnAwake()
        {
            // Assumes the parent is a BaseBattleField with a FrameTimer, because the subscription
            // on the next lines dereferences it.
            m_BattleField = GetParent<BaseBattleField>();
            m_Tweens = new List<Tween>();
            m_BattleField.FrameTimer.BattleFrameUpdate += Update;
        }

        protected override void OnDisposed()
        {
            if (m_BattleField?.FrameTimer != null) {
                m_BattleField.FrameTimer.BattleFrameUpdate -= Update;
            }
            for (int i = 0; i < m_Tweens.Count; i++) {
                m_Tweens[i].Kill();
                m_Tweens[i].Dispose();
            }
            m_Tweens = null;
        }

        public void Update() {
            Update(m_Tweens);
        }

        private void Update(List<Tween> tweens) {
            for (int i = 0; i < tweens.Count; i++) {
                Tween tween = tweens[i];
                if (tween == null) {
                    // After removing an entry, the index is stepped back so the element that
                    // shifts into slot i is not skipped.
                    tweens.RemoveAt(i);
                    i--;
                } else if (tween.IsCompleted) {
                    // A completed tween is killed and disposed here, so the caller must not reuse
                    // a Tween after it completes.
                    tween.Kill();
                    tween.Dispose();
                    tweens.RemoveAt(i);
                    i--;
                } else {
                    tween.Update();
                }
            }
        }

        private float GetTweenTime() {
            return m_BattleField.FrameTimer.FixedTime;
        }

        private ETTask<bool> GetTweenTimeInteval(ETCancellationToken token) {
            // A zero delay means the tween waits for the frame timer's next processing of its
            // timers, under the given cancellation token.
            return m_BattleField.FrameTimer.WaitAsync(0, token);
        }

        public Tween Create() {
            Tween tween = Tween.Take();
            tween.TweenTime(GetTweenTime);
            tween.TweenTimeInterval(GetTweenTimeInteval);
            m_Tweens.Add(tween);
            return tween;
        }
    }
}
