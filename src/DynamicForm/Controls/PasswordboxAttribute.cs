/*
 * Maps a property to the passwordbox client control with an empty parameter object and does not
 * use the property info.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{

    public class PasswordboxAttribute : ControlAttribute
    {
        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "passwordbox";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new object();
        }
    }
}
