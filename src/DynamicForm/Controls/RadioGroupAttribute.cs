/*
 * Maps a property to the radiogroup client control and passes the options name and its argument to
 * the client, in the same shape as the checkbox group.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class RadioGroupAttribute : ControlAttribute
    {
        public string Options { get; }
        /// <summary>
        /// Defaults to empty, so an unset argument reaches the client as an empty string.
        /// </summary>
        public string OptionsArg { get; set; } = "";

        public RadioGroupAttribute(string options)
        {
            Options = options;
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "radiogroup";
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
