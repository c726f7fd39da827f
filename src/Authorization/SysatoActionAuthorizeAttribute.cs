/*
 * Marks an action method with how the authorization interceptor forms its permission name from
 * ActionNameType and Name.
 */
using System;

namespace Sysato.AspNetCore.Authorization
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class SysatoActionAuthorizeAttribute : Attribute
    {
        public ActionNameType ActionNameType { get; }

        public string Name { get; }

        /// <summary>
        /// With no arguments ActionNameType keeps its default, UseActionName, so the method's own
        /// name is used.
        /// </summary>
        public SysatoActionAuthorizeAttribute()
        { 
        }

        //使用命名
        public SysatoActionAuthorizeAttribute(string name)
        {
            Name = name;
            ActionNameType = ActionNameType.Custom;
        }

        public SysatoActionAuthorizeAttribute(ActionNameType actionNameType)
        {
            ActionNameType = actionNameType;
        }
    }
}
