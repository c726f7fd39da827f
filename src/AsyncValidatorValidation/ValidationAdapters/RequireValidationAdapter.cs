/*
 * Turns a RequiredAttribute into a rule that only sets required to true, with no type key. The
 * message comes from the static FormatMessage delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Sysato.AspNetCore.AsyncValidatorValidation.ValidationAdapters
{
    public class RequireValidationAdapter:ValidationAdapter<RequiredAttribute>
    {
        /// <summary>
        /// The default appends the property's display name to a fixed prompt.
        /// </summary>
        public static Func<ValidationContext<RequiredAttribute>, string> FormatMessage = 
            (ValidationContext<RequiredAttribute> ctx) => $"请填写"+ctx.ModelMetadata.GetDisplayName();

        protected override IDictionary<string, object> AdaptAttribute(ValidationContext<RequiredAttribute> ctx)
        {   
            var msg = FormatMessage(ctx);
            return new Dictionary<string, object>()
            {
                {"required",true },
                {"message", msg}
            };
        }
    }
}
