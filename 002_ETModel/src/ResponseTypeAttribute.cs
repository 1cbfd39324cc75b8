using System;

namespace ETModel
{
    /// <summary>
    /// Names the type of a role command's reply.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ResponseTypeAttribute : Attribute
    {
        public string Type { get; }

        public ResponseTypeAttribute(string type)
        {
            this.Type = type;
        }
    }
}
