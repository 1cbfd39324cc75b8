/*
 * Marks a method as an admin API operation and records the app types it applies to. The
 * one-argument constructor uses (AppType)4095 for the app types.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [AttributeUsage(AttributeTargets.Method)]
    public class AdminApiAttribute : Attribute
    {
        public AppType AppType { get; private set; }
        public AdminOper Oper { get; private set; }

        public AdminApiAttribute(AdminOper oper) : this(oper, (AppType)4095)
        {
        }
        public AdminApiAttribute(AdminOper oper, AppType appType)
        {
            this.Oper = oper;
            this.AppType = appType;
        }
    }
}
