/*
 * Rule for DataTypeAttribute that ignores the context and returns an empty object, so the client
 * receives no data type details.
 */
using System.ComponentModel.DataAnnotations;

namespace Sysato.AspNetCore.DynamicForm.ValidationRule
{
    public class DataTypeValidationRule : IValidationRule
    {
        public object GetRuleData(GetRuleContext context)
        {
            return new DataTypeValidationRuleData();
        }
        public class DataTypeValidationRuleData
        {
        }
    }
}
