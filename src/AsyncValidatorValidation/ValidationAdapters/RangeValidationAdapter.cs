using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Sysato.AspNetCore.AsyncValidatorValidation.ValidationAdapters
{
    public class RangeValidationAdapter:ValidationAdapter<RangeAttribute>
    {
        /// <summary>
        /// Swap this delegate to change the text for every range rule; it runs once per property.
        /// </summary>
        public static Func<ValidationContext<RangeAttribute>,string> FormatMessage {get;set;} = 
            (ValidationContext<RangeAttribute> ctx)=>
            {
                var attr = ctx.ValidationAttribute;
                return $"{ctx.ModelMetadata.GetDisplayName()}必须在 {attr.Minimum} 至 {attr.Maximum} 之间";
            };

        protected override IDictionary<string, object> AdaptAttribute(ValidationContext<RangeAttribute> ctx)
        {
            var msg = FormatMessage(ctx);
            
            // Minimum and Maximum are converted to double so the client gets plain numbers, open
            // bounds such as double.MaxValue included; a bound that can't convert makes Convert throw here.
            return new Dictionary<string,object>
            {
                {"type","number" },
                {"range",true },
                {"min",Convert.ToDouble(ctx.ValidationAttribute.Minimum) },
                {"max",Convert.ToDouble(ctx.ValidationAttribute.Maximum) },
                {"message",msg }
            };
        }
        
    }
}
