namespace ETModel
{
    /// <summary>
    /// Like <see cref="NumericalModifier{T}"/> but the given value is truncated after modification.
    /// </summary>
    /// <typeparam name="T"> The type of the context value. </typeparam>
    public class IntegerModifier<T> : NumericalModifier<T> where T : IReadOnlyValue
    {
        /// <inheritdoc/>
        public IntegerModifier(T context) : base(context) { }

        /// <inheritdoc/>
        public override Fix64 Modify(Fix64 given)
        {
            // Keeps only the integer part of the result: 32.7 becomes 32.
            return (Fix64)base.Modify(given).int_value;
        }
    }
}
