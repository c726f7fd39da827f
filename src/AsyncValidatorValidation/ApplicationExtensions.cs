/*
 * Adds ClientValidationMiddleware to the pipeline. It must come before MVC actions run, so their
 * invalid-model responses can use the factory it stores.
 */
using Microsoft.AspNetCore.Builder;

namespace Sysato.AspNetCore.AsyncValidatorValidation
{
    public static class ApplicationExtensions
    {
        public static void UseClientValidation(this IApplicationBuilder applicationBuilder)
        {
            applicationBuilder.UseMiddleware<ClientValidationMiddleware>();
        }
    }
}
