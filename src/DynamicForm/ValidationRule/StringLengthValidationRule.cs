/*
 * Rule for StringLengthAttribute that returns an empty object, so the attribute's length limits
 * are not passed on to the client.
 */
using System.ComponentModel.DataAnnotations;

namespace Sysato.AspNetCore.DynamicForm.ValidationRule
{
    public class StringLengthValidationRule : IValidationRule
    {
        public object GetRuleData(GetRuleContext context)
        {
            return new StringLengthValidationRuleData();
        }
        public class StringLengthValidationRuleData
        {
        }
    }
}
