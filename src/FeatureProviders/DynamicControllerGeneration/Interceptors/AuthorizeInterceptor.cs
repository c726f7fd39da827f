/*
 * Castle DynamicProxy interceptor that enforces authorization before a proxied method runs. For
 * each method it works out once, and caches, whether a check is needed and which permission name
 * applies. It bases this on the declaring class's SysatoAuthorizeAttribute, any IAllowAnonymous
 * attribute and the method's SysatoActionAuthorizeAttribute. On each call with no name it only
 * requires an authenticated user; otherwise it asks CanAccess about the name. Either failure
 * throws UnauthorizedAccessException carrying the request URL.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Sysato.AspNetCore.FeatureProviders.DynamicControllerGeneration.Interceptors
{
    public class AuthorizeInterceptor : IInterceptor
    {
        private readonly IHttpContextAccessor _httpContextAccessor;
     
        private ILogger<AuthorizeInterceptor> _logger;

        /// <summary>
        /// Cache keyed by MethodInfo; under concurrent first calls the factory may run more than
        /// once, but GetOrAdd keeps a single stored value.
        /// </summary>
        private readonly ConcurrentDictionary<MethodInfo, MethodAuthorizationInfo> _methodAuthorizationInfos = new ConcurrentDictionary<MethodInfo, MethodAuthorizationInfo>();

        public AuthorizeInterceptor(IHttpContextAccessor httpContextAccessor, ILoggerFactory loggerFactory)
        {
            _httpContextAccessor = httpContextAccessor;
            _logger = loggerFactory.CreateLogger<AuthorizeInterceptor>();
         
        }

        public void Intercept(IInvocation invocation)
        {
           
            var methodAuthorizationInfo = _methodAuthorizationInfos.GetOrAdd(invocation.Method, GetMethodAuthorizationInfo);

            // Methods whose class lacks SysatoAuthorizeAttribute, or that are marked anonymous,
            // run without touching HttpContext.
            if (!methodAuthorizationInfo.IsAuthorizeRequired)
            {
                invocation.Proceed();

                return;
            }

            // An empty name means authorization is required but no specific permission is named,
            // so authentication alone is enough.
            if (string.IsNullOrWhiteSpace(methodAuthorizationInfo.AuthorizeName))
            {
                if (!_httpContextAccessor.HttpContext.User.Identity.IsAuthenticated)
                {
                    var url = _httpContextAccessor.HttpContext.Request.GetDisplayUrl();

                    throw new System.UnauthorizedAccessException("您没有权限该问此资源, 请求地址: " + url);
                }

                invocation.Proceed();

                return;
            }

            // A named permission such as "orders/create" is checked against the current
            // HttpContext.
            if (!_httpContextAccessor.HttpContext.CanAccess(methodAuthorizationInfo.AuthorizeName))
            {
                var url = _httpContextAccessor.HttpContext.Request.GetDisplayUrl();
                throw new System.UnauthorizedAccessException("您没有权限该问此资源, 请求地址: " + url);
            }

            invocation.Proceed();
        }

        private MethodAuthorizationInfo GetMethodAuthorizationInfo(MethodInfo methodInfo)
        {
            // Authorization is opted into at class level; without this attribute on the method's
            // declaring type no check happens at all.
            var sysatoAuthorizeAttribute = methodInfo.DeclaringType.GetCustomAttribute<SysatoAuthorizeAttribute>();

            if (sysatoAuthorizeAttribute == null)
            {
                return new MethodAuthorizationInfo()
                {
                    IsAuthorizeRequired = false
                };
            }

            // Any attribute implementing IAllowAnonymous on the method exempts it, even inside a
            // class marked for authorization.
            if (methodInfo.GetCustomAttributes().OfType<IAllowAnonymous>().Any())
            {
                return new MethodAuthorizationInfo()
                {
                    IsAuthorizeRequired = false
                };
            }

            var attr = methodInfo.GetCustomAttribute<SysatoActionAuthorizeAttribute>();

            // With no action attribute the method still needs an authenticated user, but no
            // permission name.
            if (attr == null)
            {
                return new MethodAuthorizationInfo()
                {
                    IsAuthorizeRequired = true
                };
            }

            return GetMethodAuthorizationInfo(attr, sysatoAuthorizeAttribute, methodInfo);
        }

        /// <summary>
        /// Example: FunctionName "Orders" and method "Create" with UseActionName give
        /// "orders/create"; an empty FunctionName gives "create"; None gives an empty name, leaving
        /// only the authentication check.
        /// </summary>
        public MethodAuthorizationInfo GetMethodAuthorizationInfo(SysatoActionAuthorizeAttribute sysatoActionAuthorizeAttr, SysatoAuthorizeAttribute sysatoAuthorizeAttr, MethodInfo methodInfo)
        {
            var actionName = GetActionName(sysatoActionAuthorizeAttr, methodInfo);

            if (string.IsNullOrWhiteSpace(actionName))
            {
                return new MethodAuthorizationInfo()
                {
                    IsAuthorizeRequired = true
                };
            }


            var functionName = sysatoAuthorizeAttr.FunctionName;

            if (!string.IsNullOrWhiteSpace(functionName))
            {
                return new MethodAuthorizationInfo()
                {
                    AuthorizeName = (functionName + "/" + actionName).ToLowerInvariant(),
                    IsAuthorizeRequired = true
                };
            }

            return new MethodAuthorizationInfo()
            {
                AuthorizeName = actionName.ToLowerInvariant(),
                IsAuthorizeRequired = true
            };
        }

        /// <summary>
        /// Custom returns Name as given, and the caller treats a null or blank one like None; a
        /// value outside the enum throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetActionName(SysatoActionAuthorizeAttribute sysatoActionAuthorizeAttr, MethodInfo methodInfo)
        {
            switch (sysatoActionAuthorizeAttr.ActionNameType)
            {
                case ActionNameType.UseActionName:
                    return methodInfo.Name;
                case ActionNameType.None:
                    return "";
                case ActionNameType.Custom:
                    return sysatoActionAuthorizeAttr.Name;
            }

            throw new System.ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Cached per-method decision: IsAuthorizeRequired turns checking on, and AuthorizeName picks a
    /// permission check over plain authentication.
    /// </summary>
    public class MethodAuthorizationInfo
    {
        public string? AuthorizeName { get; set; }

        public bool IsAuthorizeRequired { get; set; }
    }
}
