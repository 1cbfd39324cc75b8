/*
 * Builds modifiers that apply one arithmetic step to a Fix64 input, using a value read from a
 * context object. The static Modifier factory pairs a symbol with either NumericalModifier or
 * IntegerModifier, and first wraps raw Fix64 constants in pooled ReadOnlyValue instances.
 * NumericalModifier.Modify reads Context.Value on every call, so if the context changes later, the
 * next Modify returns a different result.
 */
using System;
using System.Text;

namespace ETModel
{
    public static class Modifier
    {
        /// <summary>
        /// Fix64 overloads wrap the constant with ReadOnlyValue.Create, which takes an instance
        /// from the pool, and then pass it to the IReadOnlyValue overload.
        /// </summary>
        public static IModifier<IReadOnlyValue> Divide(Fix64 v, string name=null)
        {
            return Divide(ReadOnlyValue.Create(v),name);
        }

        public static IModifier<IReadOnlyValue> Divide(IReadOnlyValue v, string name = null)
        {
            return new NumericalModifier<IReadOnlyValue>(v){ Name = name, Symbol = '/' };
        }
        
        public static IModifier<IValue> Divide<S>(IValue v, string name = null)
        {
            return new NumericalModifier<IValue>(v){ Name = name, Symbol = '/' };
        }

        /// <summary>
        /// Integer variants build an IntegerModifier with the same symbol. Most accept only IValue
        /// contexts; IntegerPlus also accepts IReadOnlyValue.
        /// </summary>
        public static IModifier<IValue> IntegerDivide(IValue v, string name = null)
        {
            return new IntegerModifier<IValue>(v){ Name = name, Symbol = '/' };
        }

        public static IModifier<IReadOnlyValue> Minus(Fix64 v, string name = null)
        {
            return Minus(ReadOnlyValue.Create(v),name);
        }

        public static IModifier<IReadOnlyValue> Minus(IReadOnlyValue v, string name = null)
        {
            return new NumericalModifier<IReadOnlyValue>(v){ Name = name, Symbol = '-' };
        }
        
        public static IModifier<IValue> Minus(IValue v, string name = null)
        {
            return new NumericalModifier<IValue>(v){ Name = name, Symbol = '-' };
        }

        public static IModifier<IValue> IntegerMinus(IValue v, string name = null)
        {
            return new IntegerModifier<IValue>(v){ Name = name, Symbol = '-' };
        }

        public static IModifier<IReadOnlyValue> Plus(Fix64 v, string name = null)
        {
            return Plus(ReadOnlyValue.Create(v),name);
        }

        public static IModifier<IReadOnlyValue> Plus(IReadOnlyValue v, string name = null)
        {
            return new NumericalModifier<IReadOnlyValue>(v){ Name = name, Symbol = '+' };
        }
        
        public static IModifier<IValue> Plus(IValue v, string name = null)
        {
            return new NumericalModifier<IValue>(v){ Name = name, Symbol = '+' };
        }
        
        public static IModifier<IReadOnlyValue> IntegerPlus(IReadOnlyValue v, string name = null)
        {
            return new IntegerModifier<IReadOnlyValue>(v){ Name = name, Symbol = '+' };
        }
        
        public static IModifier<IValue> IntegerPlus(IValue v, string name = null)
        {
            return new IntegerModifier<IValue>(v){ Name = name, Symbol = '+' };
        }

        /// <summary>
        /// Substitute uses '=', which makes Modify ignore its input and return the context value.
        /// </summary>
        public static IModifier<IReadOnlyValue> Substitute(Fix64 v, string name = null)
        {
            return Substitute(ReadOnlyValue.Create(v),name);
        }

        public static IModifier<IReadOnlyValue> Substitute(IReadOnlyValue v, string name = null)
        {
            return new NumericalModifier<IReadOnlyValue>(v){ Name = name, Symbol = '=' };
        }

        public static IModifier<IValue> Substitute(IValue v, string name = null)
        {
            return new NumericalModifier<IValue>(v){ Name = name, Symbol = '=' };
        }

        public static IModifier<IValue> IntegerSubstitute(IValue v, string name = null)
        {
            return new IntegerModifier<IValue>(v){ Name = name, Symbol = '=' };
        }

        public static IModifier<IReadOnlyValue> Times(Fix64 v, string name = null)
        {
            return Times(ReadOnlyValue.Create(v),name);
        }

        public static IModifier<IReadOnlyValue> Times(IReadOnlyValue v, string name = null)
        {
            return new NumericalModifier<IReadOnlyValue>(v){ Name = name, Symbol = '*' };
        }

        public static IModifier<IValue> Times(IValue v, string name = null)
        {
            return new NumericalModifier<IValue>(v){ Name = name, Symbol = '*' };
        }

        public static IModifier<IValue> IntegerTimes(IValue v, string name = null)
        {
            return new IntegerModifier<IValue>(v){ Name = name, Symbol = '*' };
        }

    }
    
    /// <summary>
    /// Symbol defaults to '?', which Modify rejects by throwing. Every instance therefore needs
    /// Symbol set, as the factory methods do.
    /// </summary>
    public class NumericalModifier<T>:ContextModifier<T> where T:IReadOnlyValue
    {
        public char Symbol { get; set; } = '?';
        
        public NumericalModifier(T context) : base(context)
        {
        }

        /// <summary>
        /// Applies Symbol with the given value on the left: for '-' with given 10 and context 3 the
        /// result is 7, and '/' computes given / context.
        /// </summary>
        public override Fix64 Modify(Fix64 given)
        {
            var v = (IReadOnlyValue)Context;
            var symbol = Symbol ;
            switch (symbol)
            {
                case '+':
                    return given + v.Value;
                case '-':
                    return given - v.Value;
                case '*':
                    return given * v.Value;
                case '/':
                    return given / v.Value;
                case '=':
                    return v.Value;
                default:
                    throw new NotImplementedException("Unsupported symbol: "+Symbol);
            }

        }

        /// <summary>
        /// Formats as an optional quoted Name followed by a space, then the symbol, then the
        /// context's text. For example, name armor with '*' yields the quoted name, a space, '*'
        /// and the context's ToString.
        /// </summary>
        public override string ToString()
        {
            var param = new StringBuilder();
            if (Name != null)
            {
                param.Append('"');
                param.Append(Name);
                param.Append('"');
                param.Append(' ');
            }
            param.Append(Symbol);
            // The cast picks StringBuilder.Append(object), which appends Context.ToString().
            param.Append((object)Context);
            return param.ToString();
        }
    }
}
