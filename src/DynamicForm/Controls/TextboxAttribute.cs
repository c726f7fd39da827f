/*
 * Maps a property to the textbox client control with no parameters; the builder applies it to
 * properties that have a public setter.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class TextboxAttribute : ControlAttribute
    {
        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "textbox";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new object();
        }
    }
}
