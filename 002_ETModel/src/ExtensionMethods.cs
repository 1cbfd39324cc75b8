using System;
using System.Collections.Generic;
using System.Reflection;

namespace ETModel
{
    /// <summary>
    /// Extension methods listed by the type of their first parameter and by name.
    /// </summary>
    public class ExtensionMethods
    {
        private readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> m_Methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

        public void Add(MethodInfo method)
        {
            Type type = method.GetParameters()[0].ParameterType;
            if (!m_Methods.TryGetValue(type, out var methods))
            {
                methods = new Dictionary<string, List<MethodInfo>>();
                m_Methods.Add(type, methods);
            }
            if (!methods.TryGetValue(method.Name, out var list))
            {
                list = new List<MethodInfo>();
                methods.Add(method.Name, list);
            }
            list.Add(method);
        }

        /// <summary>
        /// Null when the type has no extension of that name.
        /// </summary>
        public List<MethodInfo> Get(Type type, string method)
        {
            if (m_Methods.TryGetValue(type, out var methods) && methods.TryGetValue(method, out var list))
            {
                return list;
            }
            return null;
        }

        public void Clear()
        {
            m_Methods.Clear();
        }
    }
}
