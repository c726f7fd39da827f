/*
 * Rule for RequiredAttribute that returns an empty object whatever the context; the field's
 * Required flag is set separately by the builder.
 */
using System.ComponentModel.DataAnnotations;

namespace Sysato.AspNetCore.DynamicForm.ValidationRule
{
    public class RequiredValidationRule : IValidationRule
    {
        public object GetRuleData(GetRuleContext context)
        {
            return new RequiredValidationRuleData();
        }

        public class RequiredValidationRuleData
        {
        }
    }
}
