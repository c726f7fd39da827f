/*
 * Makes MVC build invalid-model responses with the factory stored on the current request, falling
 * back to a plain 400 that carries the model state.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace Sysato.AspNetCore.AsyncValidatorValidation
{
    public static class ServiceDependencyExtensions
    {
        public static IServiceCollection EnableClientValidation(this IServiceCollection sysatoBuilder)
        {

            // PostConfigure runs after all Configure calls, so this replaces any
            // InvalidModelStateResponseFactory set there.
            sysatoBuilder.PostConfigure<ApiBehaviorOptions>(o => o.InvalidModelStateResponseFactory = context =>
            {
                // A null from either the missing factory or Execute leads to
                // BadRequestObjectResult.
                return context.HttpContext.GetInvalidModelStateResponseFactory()?.Execute(context)
                ?? new BadRequestObjectResult(context.ModelState);
            });

            return sysatoBuilder;
        }
    }
}
