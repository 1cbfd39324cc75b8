using System;

namespace ETModel
{
    /// <summary>
    /// Marks a role command with a deduct of the given type and value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RoleCommandDeductAttribute : Attribute
    {
        public DeductType Type { get; }

        public int Value { get; }

        public RoleCommandDeductAttribute(DeductType type, int value)
        {
            this.Type = type;
            this.Value = value;
        }
    }
}
