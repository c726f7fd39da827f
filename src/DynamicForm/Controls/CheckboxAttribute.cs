/*
 * Maps a property to the checkbox client control with an empty parameter object; the builder uses
 * it by default for bool and nullable bool.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class CheckboxAttribute : ControlAttribute
    {
        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "checkbox";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new object();
        }
    }
}
