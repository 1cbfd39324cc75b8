/*
 * Wraps a delegate, and for the generic forms up to three argument values, in pooled objects so a
 * call can be stored and replayed later through IAction. Each Create takes an instance from the
 * Pool base and fills in the delegate and the given leading arguments. Invoke calls the delegate
 * with the stored values, and any passed arguments replace the trailing ones. Equality and hashing
 * go by the delegate and the stored arguments, so two wrappers of the same call compare equal.
 * Dispose clears the fields before calling the Pool base's Dispose, and does nothing once the
 * delegate is null.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class ActionWrapper : Pool<ActionWrapper>, IAction
    {
        /// <summary>
        /// Null after Dispose; Dispose and GetHashCode both treat null as the released state.
        /// </summary>
        private Action m_Action;

        /// <summary>
        /// A null action gives a wrapper whose Dispose returns early without ever reaching
        /// base.Dispose.
        /// </summary>
        public static ActionWrapper Create(Action action)
        {
            ActionWrapper actionWrapper = Pool<ActionWrapper>.Take(true);

            actionWrapper.m_Action = action;

            return actionWrapper;
        }

        /// <summary>
        /// These overloads only forward to the generic classes, so callers can write
        /// ActionWrapper.Create and let type inference pick the arity.
        /// </summary>
        public static ActionWrapper<T> Create<T>(Action<T> action, ref T arg)
        {
            return ActionWrapper<T>.Create(action, ref arg);
        }

        public static ActionWrapper<T, T2> Create<T, T2>(Action<T, T2> action, ref T arg, ref T2 arg2)
        {
            return ActionWrapper<T, T2>.Create(action, ref arg, ref arg2);
        }

        public static ActionWrapper<T, T2, T3> Create<T, T2, T3>(Action<T, T2, T3> action, ref T arg, ref T2 arg2, ref T3 arg3)
        {
            return ActionWrapper<T, T2, T3>.Create(action, ref arg, ref arg2, ref arg3);
        }

        public void Invoke()
        {
            // Throws NullReferenceException once disposed, because m_Action is then null.
            this.m_Action();
        }

        public override void Dispose()
        {
            // The guard makes a second Dispose a no-op, so base.Dispose runs at most once per
            // fill.
            if (this.m_Action == null)
            {
                return;
            }

            this.m_Action = null;
            base.Dispose();
        }

        public bool Equals(Action action)
        {
            // Uses delegate equality, so two distinct delegate instances for the same method and
            // target compare equal.
            return action == this.m_Action;
        }
        
        public override bool Equals(object obj)
        {
            if (!(obj is ActionWrapper))
            {
                return false;
            }

            return this.m_Action == ((ActionWrapper)obj).m_Action;
        }

        /// <summary>
        /// Falls back to the base hash when released; otherwise it matches the delegate's hash,
        /// which keeps it consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.m_Action == null)
            {
                return base.GetHashCode();
            }

            return this.m_Action.GetHashCode();
        }

        /// <summary>
        /// Each cast takes a new pooled instance, so casting the same Action twice gives two
        /// wrappers that are Equal but not the same object.
        /// </summary>
        public static explicit operator ActionWrapper(Action action)
        {
            return ActionWrapper.Create(action);
        }
    }
    
    public class ActionWrapper<T> :  Pool<ActionWrapper<T>>, IAction<T> 
    {
        private Action<T> m_Action;
        private T m_Arg;

        /// <summary>
        /// arg is read through ref but stored by value, so Invoke does not see changes made to the
        /// caller's variable after Create.
        /// </summary>
        public static ActionWrapper<T> Create(Action<T> action, ref T arg)
        {
            ActionWrapper<T> actionWrapper = Pool<ActionWrapper<T>>.Take(true);

            actionWrapper.m_Action = action;
            actionWrapper.m_Arg    = arg;

            return actionWrapper;
        }

        /// <summary>
        /// m_Arg is not set here, so it keeps whatever the taken instance holds; Dispose resets it
        /// to default. Invoke(T) supplies the argument at call time instead.
        /// </summary>
        public static ActionWrapper<T> Create(Action<T> action)
        {
            ActionWrapper<T> actionWrapper = Pool<ActionWrapper<T>>.Take(true);

            actionWrapper.m_Action = action;

            return actionWrapper;
        }

        public void Invoke()
        {
            this.m_Action(this.m_Arg);
        }

        public void Invoke(T arg)
        {
            this.m_Action(arg);
        }
        
        public bool Equals(Action action)
        {
            // Always false, so a wrapper that carries arguments never matches a bare Action.
            return false;
        }
        
        public override bool Equals(object obj)
        {
            if (!(obj is ActionWrapper<T>))
            {
                return false;
            } 
            
            ActionWrapper<T> action = (ActionWrapper<T>)obj;
            
            // Arguments are compared with EqualityComparer<T>.Default, so value types compare by
            // value without boxing.
            return this.m_Action == action.m_Action && EqualityComparer<T>.Default.Equals(this.m_Arg, action.m_Arg);
        }

        public override int GetHashCode()
        {
            if (this.m_Action == null)
            {
                return base.GetHashCode();
            }

            // XOR of the delegate hash and the argument hash; for example, two equal hashes XOR to
            // 0, so collisions can happen and Equals settles them.
            return this.m_Action.GetHashCode() ^ EqualityComparer<T>.Default.GetHashCode(this.m_Arg); 
        }
        
        public override void Dispose()
        {
            if (this.m_Action == null)
            {
                return;
            }
            
            this.m_Action = null;
            // Resetting the argument stops the instance from keeping the argument's object
            // reachable.
            this.m_Arg    = default(T);
            base.Dispose();
        }
    }
    
    public class ActionWrapper<T, T2> : Pool<ActionWrapper<T, T2>>, IAction<T, T2>
    {
        private Action<T, T2> m_Action;
        private T m_Arg;
        private T2 m_Arg2;

        public static ActionWrapper<T, T2> Create(Action<T, T2> action, ref T arg, ref T2 arg2)
        {
            ActionWrapper<T, T2> actionWrapper = Pool<ActionWrapper<T, T2>>.Take(true);

            actionWrapper.m_Action = action;
            actionWrapper.m_Arg    = arg;
            actionWrapper.m_Arg2   = arg2;

            return actionWrapper;
        }

        public static ActionWrapper<T, T2> Create(Action<T, T2> action, ref T arg)
        {
            ActionWrapper<T, T2> actionWrapper = Pool<ActionWrapper<T, T2>>.Take(true);

            actionWrapper.m_Action = action;
            actionWrapper.m_Arg = arg;

            return actionWrapper;
        }

        public static ActionWrapper<T, T2> Create(Action<T, T2> action)
        {
            ActionWrapper<T, T2> actionWrapper = Pool<ActionWrapper<T, T2>>.Take(true);

            actionWrapper.m_Action = action;

            return actionWrapper;
        }

        public void Invoke()
        {
            this.m_Action(this.m_Arg, this.m_Arg2);
        }
        
        public void Invoke(T2 arg2)
        {
            // The stored m_Arg fills the first parameter and the passed value the second; for
            // example, Create(f, ref a) followed by Invoke(b) calls f(a, b).
            this.m_Action(this.m_Arg, arg2);
        }

        public void Invoke(T arg, T2 arg2)
        {
            // Ignores both stored arguments.
            this.m_Action(arg, arg2);
        }
        
        public bool Equals(Action action)
        {
            return false;
        }
        
        public override bool Equals(object obj)
        {
            if (!(obj is ActionWrapper<T, T2>))
            {
                return false;
            } 
            
            ActionWrapper<T, T2> action = (ActionWrapper<T, T2>)obj;
            
            return this.m_Action == action.m_Action && EqualityComparer<T>.Default.Equals(this.m_Arg, action.m_Arg) && EqualityComparer<T2>.Default.Equals(this.m_Arg2, action.m_Arg2);
        }

        public override int GetHashCode()
        {
            if (this.m_Action == null)
            {
                return base.GetHashCode();
            }

            return this.m_Action.GetHashCode() ^ EqualityComparer<T>.Default.GetHashCode(this.m_Arg) ^ EqualityComparer<T2>.Default.GetHashCode(this.m_Arg2); 
        }
        
        public override void Dispose()
        {
            if (this.m_Action == null)
            {
                return;
            }
            
            this.m_Action = null;
            this.m_Arg    = default(T);
            this.m_Arg2   = default(T2);
            base.Dispose();
        }
    }
    
    public class ActionWrapper<T, T2, T3> : Pool<ActionWrapper<T, T2, T3>>, IAction<T, T2, T3>
    {
        private Action<T, T2, T3> m_Action;
        private T m_Arg;
        private T2 m_Arg2;
        private T3 m_Arg3;

        public static ActionWrapper<T, T2, T3> Create(Action<T, T2, T3> action, ref T arg, ref T2 arg2, ref T3 arg3)
        {
            ActionWrapper<T, T2, T3> actionWrapper = Pool<ActionWrapper<T, T2, T3>>.Take(true);

            actionWrapper.m_Action = action;
            actionWrapper.m_Arg    = arg;
            actionWrapper.m_Arg2   = arg2;
            actionWrapper.m_Arg3   = arg3;

            return actionWrapper;
        }
        
        public static ActionWrapper<T, T2, T3> Create(Action<T, T2, T3> action, ref T arg, ref T2 arg2)
        {
            ActionWrapper<T, T2, T3> actionWrapper = Pool<ActionWrapper<T, T2, T3>>.Take(true);

            actionWrapper.m_Action = action;
            actionWrapper.m_Arg    = arg;
            actionWrapper.m_Arg2   = arg2;
            
            return actionWrapper;
        }
        
        public static ActionWrapper<T, T2, T3> Create(Action<T, T2, T3> action, ref T arg)
        {
            ActionWrapper<T, T2, T3> actionWrapper = Pool<ActionWrapper<T, T2, T3>>.Take(true);

            actionWrapper.m_Action = action;
            actionWrapper.m_Arg    = arg;

            return actionWrapper;
        }

        public static ActionWrapper<T, T2, T3> Create(Action<T, T2, T3> action)
        {
            ActionWrapper<T, T2, T3> actionWrapper = Pool<ActionWrapper<T, T2, T3>>.Take(true);

            actionWrapper.m_Action = action;

            return actionWrapper;
        }

        public void Invoke()
        {
            this.m_Action(this.m_Arg, this.m_Arg2, this.m_Arg3);
        }
        
        public void Invoke(T3 arg3)
        {
            // Stored arguments fill the leading parameters and passed ones the trailing: Create(f,
            // ref a, ref b) followed by Invoke(c) calls f(a, b, c).
            this.m_Action(this.m_Arg, this.m_Arg2, arg3);
        }
        
        public void Invoke(T2 arg2, T3 arg3)
        {
            // Only m_Arg is used here; the stored m_Arg2 and m_Arg3 are ignored.
            this.m_Action(this.m_Arg, arg2, arg3);
        }

        public void Invoke(T arg, T2 arg2, T3 arg3)
        {
            this.m_Action(arg, arg2, arg3);
        }
        
        public bool Equals(Action action)
        {
            return false;
        }
        
        public override bool Equals(object obj)
        {
            if (!(obj is ActionWrapper<T, T2, T3>))
            {
                return false;
            } 
            
            ActionWrapper<T, T2, T3> action = (ActionWrapper<T, T2, T3>)obj;
            
            return this.m_Action == action.m_Action && EqualityComparer<T>.Default.Equals(this.m_Arg, action.m_Arg) && EqualityComparer<T2>.Default.Equals(this.m_Arg2, action.m_Arg2) && EqualityComparer<T3>.Default.Equals(this.m_Arg3, action.m_Arg3);
        }

        public override int GetHashCode()
        {
            if (this.m_Action == null)
            {
                return base.GetHashCode();
            }

            return this.m_Action.GetHashCode() ^ EqualityComparer<T>.Default.GetHashCode(this.m_Arg) ^ EqualityComparer<T2>.Default.GetHashCode(this.m_Arg2) ^ EqualityComparer<T3>.Default.GetHashCode(this.m_Arg3); 
        }
        
        public override void Dispose()
        {
            if (this.m_Action == null)
            {
                return;
            }
            
            this.m_Action = null;
            this.m_Arg    = default(T);
            this.m_Arg2   = default(T2);
            this.m_Arg3   = default(T3);

            base.Dispose();
        }
    }
}
