using System;

namespace ETModel
{
    /// <summary>
    /// Serves the method for GET at its handler's path plus Path; without a path, plus the
    /// method's name. A Path ending in '/' also serves every longer path, handing the rest to the
    /// method's first string parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class GetAttribute : Attribute
    {
        public string Path { get; }

        public GetAttribute()
        {
        }

        public GetAttribute(string path)
        {
            this.Path = path;
        }
    }
}
