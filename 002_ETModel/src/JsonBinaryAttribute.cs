/*
 * Attribute for classes and structs that carries one integer Index, set by its constructor.
 */
using System;

namespace ETModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class JsonBinaryAttribute : BaseAttribute
    {
        public int Index;

        public JsonBinaryAttribute(int index)
        {
            this.Index = index;
        }
    }
}
