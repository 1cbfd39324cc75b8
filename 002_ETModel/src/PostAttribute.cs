using System;

namespace ETModel
{
    /// <summary>
    /// Serves the method for POST, with the paths of GetAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class PostAttribute : Attribute
    {
        public string Path { get; }

        public PostAttribute()
        {
        }

        public PostAttribute(string path)
        {
            this.Path = path;
        }
    }
}
