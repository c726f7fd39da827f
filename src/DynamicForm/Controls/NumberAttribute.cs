/*
 * Maps a property to the number client control with no parameters; it is the builder's default for
 * int and nullable int.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class NumberAttribute : ControlAttribute
    {
        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "number";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new object();
        }
    }
}
