/*
 * Contract for a rule that returns its data for a GetRuleContext.
 */
namespace Sysato.AspNetCore.DynamicForm;

public interface IValidationRule
{
    object GetRuleData(GetRuleContext context);
}
