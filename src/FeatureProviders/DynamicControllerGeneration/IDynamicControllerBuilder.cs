/*
 * Contract for registering dynamic controller definitions and global interceptor types against a
 * service collection.
 */
using Castle.DynamicProxy;
using Microsoft.Extensions.DependencyInjection;

using System;

namespace Sysato.AspNetCore.FeatureProviders.DynamicControllerGeneration
{
    public interface IDynamicControllerBuilder
    {
        void EnableGlobalInterfceptor(Type type);

        IServiceCollection Services { get; set; }

        void Add(DynamicControllerInfo dynamicControllerInfo);
    }
}
