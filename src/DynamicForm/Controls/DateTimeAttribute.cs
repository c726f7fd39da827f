/*
 * Maps a property to the datetimepicker client control with no parameters; it is the builder's
 * default for DateTime and nullable DateTime.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class DateTimeAttribute : ControlAttribute
    {
        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "datetimepicker";

        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new object();
        }
    }
}
