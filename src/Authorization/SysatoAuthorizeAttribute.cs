/*
 * Marks a class as needing authorization under the fixed policy "SysatoAuthorize", and carries a
 * function name that prefixes the permission names of its actions.
 */
using System;
using Microsoft.AspNetCore.Authorization;

namespace Sysato.AspNetCore.Authorization
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class SysatoAuthorizeAttribute : Attribute, IAuthorizeData
    {
        /// <summary>
        /// Policy, Roles and AuthenticationSchemes are fixed values, and setting any of them throws
        /// NotSupportedException.
        /// </summary>
        public string Policy {
            get => "SysatoAuthorize";
            set => throw new NotSupportedException();
        }

        public string Roles {
            get => null;
            set => throw new NotSupportedException();
        }

        public string AuthenticationSchemes {
            get => null;
            set => throw new NotSupportedException();
        }

      

        public SysatoAuthorizeAttribute()
        {
            // An empty function name means action permission names are used without a prefix.
            FunctionName = "";
          
        }

        /// <param name="functionName">功能功能</param>
        public SysatoAuthorizeAttribute(string functionName)
        {
            FunctionName = functionName;
        }

        public string FunctionName { get; }
    }
}
