/*
 * Turns a StringLengthAttribute into a string rule carrying the attribute's minimum and maximum
 * lengths and a message. The message comes from FormatMessage, which picks its wording by which of
 * the two bounds are positive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Sysato.AspNetCore.AsyncValidatorValidation.ValidationAdapters
{
    public class StringLengthValidationAdapter:ValidationAdapter<StringLengthAttribute>
    {
        public static Func<ValidationContext<StringLengthAttribute>, string> FormatMessage{get;set;} = 
            (ValidationContext<StringLengthAttribute> ctx)=>
            {
                var attr = ctx.ValidationAttribute;
                var displayName = ctx.ModelMetadata.GetDisplayName();
                // Both bounds positive, for example 2 and 10, gives the between-2-and-10 message.
                if (attr.MinimumLength > 0 && attr.MaximumLength >0)
                {
                    return $"{displayName}长度必须在 {attr.MinimumLength} 至 {attr.MaximumLength} 之间";
                }
                // A minimum of 3 with a maximum of 0 gives the at-least-3 message.
                if (attr.MinimumLength >0 && attr.MaximumLength<=0)
                {
                    return $"{displayName}长度必须大于等于{attr.MinimumLength}";
                }
                if (attr.MinimumLength<=0 && attr.MaximumLength>0)
                {
                    return $"{displayName}长度必须小于等于{attr.MaximumLength}";
                }
                // When neither bound is positive, the message is an empty string.
                return "";
            };

        protected override IDictionary<string, object> AdaptAttribute( ValidationContext<StringLengthAttribute> ctx)
        {   
            
            var attr = ctx.ValidationAttribute;
            var msg = FormatMessage(ctx);
            
            // min and max are passed through unchanged, so a zero or negative bound still appears
            // in the rule.
            return new Dictionary<string,object>
            {
                {"type","string" },
                {"message",msg },
                {"min",attr.MinimumLength },
                {"max",attr.MaximumLength }
            };
        }
    }
}
