/*
 * Maps a property to the selectlist client control and sends the options name, its argument, and
 * whether filtering and multiple selection are on.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class SelectListAttribute : ControlAttribute
    {
        public string Options { get; }
        /// <summary>
        /// Both flags are false unless set where the attribute is applied.
        /// </summary>
        public bool Filterable { get; set; }
        public bool Multiple { get; set; }
        /// <summary>
        /// Empty by default rather than null.
        /// </summary>
        public string OptionsArg { get; set; } = "";

        public SelectListAttribute(string options)
        {
            Options = options;
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "selectlist";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new { optionsArg = OptionsArg, options = Options, filterable = Filterable, multiple = Multiple };
        }
    }
}
