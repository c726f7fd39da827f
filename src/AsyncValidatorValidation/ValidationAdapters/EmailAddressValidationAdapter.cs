/*
 * Turns an EmailAddressAttribute into a rule dictionary with type "email" and a message. The
 * message comes from the static FormatMessage delegate, which callers can replace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Sysato.AspNetCore.AsyncValidatorValidation.ValidationAdapters
{
    public  class EmailAddressValidationAdapter:ValidationAdapter<EmailAddressAttribute>
    {
        /// <summary>
        /// 设置错误消息格式
        /// </summary>
        public static Func<ValidationContext<EmailAddressAttribute>, string> FormatMessage {get;set;} = 
            (ValidationContext<EmailAddressAttribute> ctx) => "请输入合法的电子邮件";

        protected override IDictionary<string, object> AdaptAttribute(ValidationContext<EmailAddressAttribute> context)
        {
            // FormatMessage is static, so replacing it changes the message for every email rule.
            // The default ignores the context and returns fixed text.
            var msg = FormatMessage(context);
            
            return new Dictionary<string, object>
            { 
                {"type", "email"},
                {"message", msg }
            };
        }
    }
}
