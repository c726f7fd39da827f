/*
 * Derives the permission name and display name for an action method, or returns null when the
 * method needs no resource check. Results are cached by MethodInfo. A controller must carry both
 * ResourceAttribute and ResourceAuthorizeAttribute for any check to apply.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Sysato.AspNetCore.Authorization
{
    public class ResourceActionAuth
    {
        /// <summary>
        /// Null results are cached too, so attributes are read once per method for the life of the
        /// process.
        /// </summary>
        private static ConcurrentDictionary<MethodInfo, ResourceActionAuth> _resourceActionAuths = new();
        public string ResourceName { get; }
        public string DisplayName { get; }

        public ResourceActionAuth(string resourceName, string displayName)
        {
            this.ResourceName = resourceName;
            this.DisplayName = displayName;
        }

        public static ResourceActionAuth GetResourceActionAuth(MethodInfo methodInfo)
        {
            return _resourceActionAuths.GetOrAdd(methodInfo, getResourceActionAuthInternal);
        }

        private static ResourceActionAuth getResourceActionAuthInternal(MethodInfo methodInfo)
        {
            // DeclaringType is the class that declares the method, so an action inherited from a
            // base controller reads the base class's attributes.
            var controllerType = methodInfo.DeclaringType;

            var resourceAttr = controllerType.GetCustomAttribute<ResourceAttribute>();
            if (resourceAttr == null)
            {
                return null;
            }

            var resourceAuthorizeAttr = controllerType.GetCustomAttribute<ResourceAuthorizeAttribute>();
            if (resourceAuthorizeAttr == null)
            {
                return null;
            }

            // In default mode every method is checked unless it has its own AllowAnonymous or
            // Authorize attribute. Otherwise only methods marked with ResourceAction are checked.
            if (resourceAuthorizeAttr.IsDefaultAction)
            {
                if (methodInfo.GetCustomAttribute<Microsoft.AspNetCore.Authorization.AllowAnonymousAttribute>() != null)
                {
                    return null;
                }

                if (methodInfo.GetCustomAttribute<Microsoft.AspNetCore.Authorization.AuthorizeAttribute>() != null)
                {
                    return null;
                }

                return getResourceActionAuth();
            }

            var resourceActionAttr = methodInfo.GetCustomAttribute<ResourceActionAttribute>();
            if (resourceActionAttr == null)
            {
                return null;
            }

            return getResourceActionAuth();

            ResourceActionAuth getResourceActionAuth()
            {
                var displayAttr = methodInfo.GetCustomAttribute<DisplayAttribute>();

                // Only the first letter is lowercased: resource "order" and method "GetList" give
                // "order:getList". The display name comes from DisplayAttribute, or else the
                // method name.
                var actionName = methodInfo.Name[0].ToString().ToLower() + methodInfo.Name.Substring(1);
                return new ResourceActionAuth(resourceAttr.Name + ":" + actionName, displayAttr?.GetName() ?? methodInfo.Name);
            }
        }
    }
}
