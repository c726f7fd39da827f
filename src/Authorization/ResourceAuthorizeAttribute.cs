/*
 * ASP.NET Core reads this attribute as authorization data naming the "ResourceActionAuthorize"
 * policy. IsDefaultAction picks between checking all actions or only those marked ResourceAction.
 */
using System;
using Microsoft.AspNetCore.Authorization;

namespace Sysato.AspNetCore.Authorization
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class ResourceAuthorizeAttribute : Attribute, IAuthorizeData
    {
        /// <summary>
        /// The setters throw, so assigning Policy, Roles or AuthenticationSchemes in an attribute
        /// usage fails when the attribute is created.
        /// </summary>
        public string Policy { get => "ResourceActionAuthorize"; set => throw new NotSupportedException(); }

        public string Roles { get => null; set => throw new NotSupportedException(); }

        public string AuthenticationSchemes { get => null; set => throw new NotSupportedException(); }

        public bool IsDefaultAction { get; set; } = true;
    }
}
