/*
 * Turns a PercentAttribute into a number range rule with min 0 and max 100, whatever the attribute
 * holds. The message comes from the static FormatMessage.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Moonlit.DataAnnotations;

namespace Sysato.AspNetCore.AsyncValidatorValidation.ValidationAdapters
{
    public class PercentAttributeAdapter:ValidationAdapter<PercentAttribute>
    {
        /// <summary>
        /// This public static field is shared by all instances. The default appends the property's
        /// display name, read from its metadata, to a fixed prompt.
        /// </summary>
        public static Func<ValidationContext<PercentAttribute>, string> FormatMessage = 
            (ValidationContext<PercentAttribute> ctx) => "请填写有效的百分比" +ctx.ModelMetadata.GetDisplayName() ;


        protected override IDictionary<string, object> AdaptAttribute(ValidationContext<PercentAttribute> ctx)
        {
            var msg = FormatMessage(ctx);
            return new Dictionary<string,object>{
                {"type","number" },
                {"range",true },
                {"min",0 },
                {"max",100 },
                {"message",msg }
            };

        }
    }
}
