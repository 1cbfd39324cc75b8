/*
 * A pooled reference counter that runs one callback when the count rises from zero and another
 * when it returns to exactly zero. Callers register the callbacks with the two setters, then
 * balance Retain and Release calls.
 */
using System;

namespace ETModel
{
    public class RefCounter : Pool<RefCounter>
    {
        public int RefCount { get; private set; }

        private Action m_ZeroAction;
        private Action m_FistAddAction;

        public void Retain(int count = 1)
        {
            // The flag is computed before adding, so Retain(0) at zero triggers nothing.
            var fist = RefCount == 0 && count >= 1;
            RefCount += count;
            if (fist)
                OnFirstAddRef();
        }

        public void Release(int count = 1)
        {
            // The zero callback fires only when the count lands exactly on zero. Going from 1 to
            // -1 with Release(2) fires nothing.
            RefCount -= count;
            if (RefCount == 0)
            {
                OnZeroRef();
            }
        }

        /// <summary>
        /// Sets the count directly and never runs either callback.
        /// </summary>
        public void Reset(int count = 0)
        {
            RefCount = count;
        }

        public void SetFistAddAction(Action action)
        {
            m_FistAddAction = action;
        }

        public void SetZeroAction(Action action)
        {
            m_ZeroAction = action;
        }

        /// <summary>
        /// Clears the count and both callbacks before the base disposal.
        /// </summary>
        public override void Dispose()
        {
            Clear();
            base.Dispose();
        }

        public void Clear()
        {
            RefCount = 0;
            m_ZeroAction = null;
            m_FistAddAction = null;
        }

        public virtual void OnFirstAddRef()
        {
            if (m_FistAddAction != null)
                m_FistAddAction();
        }

        public virtual void OnZeroRef()
        {
            if (m_ZeroAction != null)
                m_ZeroAction();
        }
    }
}
