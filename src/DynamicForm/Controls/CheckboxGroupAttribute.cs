/*
 * Maps a property to the checkboxgroup client control and passes the options name and its argument
 * to the client unchanged.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class CheckboxGroupAttribute : ControlAttribute
    {
        public string Options { get; }
        /// <summary>
        /// Empty rather than null by default, so an unset argument reaches the client as an empty
        /// string.
        /// </summary>
        public string OptionsArg { get; set; } = "";


        public CheckboxGroupAttribute(string options)
        {
            Options = options;
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "checkboxgroup";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new
            {
                options = Options,
                optionsArg = OptionsArg
            };
        }
    }
}
