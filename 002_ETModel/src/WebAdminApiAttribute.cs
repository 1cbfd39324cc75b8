/*
 * Marks an admin web method with the permission it needs, a frequency and an idempotent flag, and
 * defines the exceptions for a missing grant, a missing argument and a malformed argument.
 */
using System;

namespace ETModel
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class WebAdminApiAttribute : Attribute
    {
        /// <summary>
        /// 要求权限
        /// </summary>
        public int Permission { get; private set; }
        /// <summary>
        /// 频次
        /// </summary>
        public int Frequency { get; private set; }
        /// <summary>
        /// 幂等性
        /// </summary>
        public bool Idempotent { get; private set; }

        /// <summary>
        /// The shorter constructors fill frequency with 0 and idempotent with false.
        /// </summary>
        public WebAdminApiAttribute(int permission) : this(permission, 0, false) { }
        public WebAdminApiAttribute(int permission, bool idempotent) : this(permission, 0, idempotent) { }
        public WebAdminApiAttribute(int permission, int frequency, bool idempotent)
        {
            Permission = permission;
            Idempotent = idempotent;
            Frequency = frequency;
        }
    }

    public class WebAdminGrantException : Exception
    {
        /// <summary>
        /// One form names the required permission in its message; the other gives a generic
        /// refusal.
        /// </summary>
        public WebAdminGrantException(int permission) : base($"This operation require permission {permission} ") { }
        public WebAdminGrantException() : base("This operation not grant") { }
    }

    public class WebAdminMissArgumentException : Exception
    {
        public WebAdminMissArgumentException(string key) : base($"缺少参数：{key}") { }
    }

    public class WebAdminBadArgumentException : Exception
    {
        /// <summary>
        /// 错误码。Reader的编号
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// The code goes both into the message and into Code.
        /// </summary>
        public WebAdminBadArgumentException(int code) : base($"参数格式不正确：{code}") { Code = code; }
    }
}
