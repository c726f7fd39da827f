/*
 * Maps a property to the datepicker client control with no parameters; the builder picks it for
 * DateTime properties marked with DataType Date.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class DateAttribute : ControlAttribute
    {
        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "datepicker";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new object();
        }
    }


}
