/*
 * Maps a property to the client type ignore with an empty parameter object; like any control
 * attribute, it also stops the builder's type-based defaults.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class IgnoreControlAttribute : ControlAttribute
    {
        public IgnoreControlAttribute() { }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "ignore";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new { };
        }
    }
}
