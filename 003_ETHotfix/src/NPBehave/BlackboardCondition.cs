using System;

namespace NPBehave
{
    /// <summary>
    /// Runs its child only while the blackboard value under key compares to value as op says,
    /// and fails at once otherwise. What happens when the value changes depends on stopsOnChange:
    /// Self stops the running child once the condition no longer holds; LowerPriority, once the
    /// condition holds again after this node failed, stops the lower-priority branch of the
    /// composite above and lets that composite end; LowerPriorityImmediateRestart does the same
    /// but has the composite go on with this node at once; Both is Self and LowerPriority;
    /// ImmediateRestart is Self and LowerPriorityImmediateRestart. Watching after the node ended
    /// lasts until the composite above it ends.
    /// </summary>
    public class BlackboardCondition : Decorator
    {
        private readonly string m_Key;
        private readonly Operator m_Op;
        private readonly object m_Value;
        private readonly Stops m_StopsOnChange;
        private bool m_IsObserving;

        public BlackboardCondition(string key, Operator op, object value, Stops stopsOnChange, Node decoratee)
            : base("BlackboardCondition", decoratee)
        {
            this.m_Key = key;
            this.m_Op = op;
            this.m_Value = value;
            this.m_StopsOnChange = stopsOnChange;
        }

        private bool StopsSelf => m_StopsOnChange == Stops.Self || m_StopsOnChange == Stops.Both || m_StopsOnChange == Stops.ImmediateRestart;

        private bool StopsLowerPriority => m_StopsOnChange != Stops.None && m_StopsOnChange != Stops.Self;

        private bool RestartsImmediately => m_StopsOnChange == Stops.ImmediateRestart || m_StopsOnChange == Stops.LowerPriorityImmediateRestart;

        protected override void DoStart()
        {
            if (m_StopsOnChange != Stops.None && !m_IsObserving)
            {
                m_IsObserving = true;
                Blackboard.AddObserver(m_Key, OnValueChanged);
            }

            if (IsConditionMet())
            {
                Decoratee.Start();
            }
            else
            {
                Stopped(false);
            }
        }

        protected override void DoStop()
        {
            Decoratee.Stop();
        }

        protected override void DoChildStopped(Node child, bool result)
        {
            // Only the lower-priority modes keep watching once this node has ended.
            if (!StopsLowerPriority)
            {
                StopObserving();
            }
            Stopped(result);
        }

        protected override void DoParentCompositeStopped(Composite composite)
        {
            StopObserving();
        }

        private void StopObserving()
        {
            if (m_IsObserving)
            {
                m_IsObserving = false;
                Blackboard.RemoveObserver(m_Key, OnValueChanged);
            }
        }

        private void OnValueChanged()
        {
            bool met = IsConditionMet();
            if (IsActive && !met && StopsSelf)
            {
                Stop();
            }
            else if (currentState == State.INACTIVE && met && StopsLowerPriority)
            {
                // The branch to cut is the child of the nearest composite that holds this node.
                Node child = this;
                Container parent = ParentNode;
                while (parent != null && !(parent is Composite))
                {
                    child = parent;
                    parent = parent.ParentNode;
                }
                if (parent is Composite composite)
                {
                    composite.StopLowerPriorityChildrenForChild(child, RestartsImmediately);
                }
            }
        }

        private bool IsConditionMet()
        {
            if (m_Op == Operator.AlwaysTrue)
            {
                return true;
            }
            if (!Blackboard.Isset(m_Key))
            {
                return m_Op == Operator.IsNotSet;
            }
            if (m_Op == Operator.IsSet)
            {
                return true;
            }
            if (m_Op == Operator.IsNotSet)
            {
                return false;
            }

            int? order = Compare(Blackboard.Get(m_Key), m_Value);
            switch (m_Op)
            {
                case Operator.IsEqual:
                    return order == 0;
                case Operator.IsNotEqual:
                    return order != 0;
                case Operator.IsGreaterOrEqual:
                    return order >= 0;
                case Operator.IsGreater:
                    return order > 0;
                case Operator.IsSmallerOrEqual:
                    return order <= 0;
                case Operator.IsSmaller:
                    return order < 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Numbers compare by value whatever their type (a tree file gives whole numbers as long
        /// and others as double); other values compare through IComparable when of one type, or
        /// else only for equality. Null means they cannot be ordered and are not equal.
        /// </summary>
        private static int? Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == b ? 0 : (int?)null;
            }
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            }
            if (a.GetType() == b.GetType() && a is IComparable comparable)
            {
                return comparable.CompareTo(b);
            }
            return a.Equals(b) ? 0 : (int?)null;
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is float || value is double || value is short || value is byte || value is uint || value is ulong || value is decimal;
        }
    }
}
