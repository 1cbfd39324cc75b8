/*
 * Marks a method as a REPL command and stores the alias given to the constructor.
 */
using System;

namespace ETModel
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ReplCommandAttribute: Attribute
    {
        public string Alias { get; set; }
        
        public ReplCommandAttribute(string alias)
        {
            Alias = alias;
        }
    }
}
