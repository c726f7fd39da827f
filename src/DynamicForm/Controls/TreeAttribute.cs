/*
 * Maps a property to the tree client control and passes the options name, its argument, and the
 * checkStrictly and multiple flags.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class TreeAttribute : ControlAttribute
    {
        public string Options { get; }
        public bool CheckStrictly { get; set; }

        /// <summary>
        /// Unlike the select and group controls, it has no default, so an unset argument is sent as
        /// null.
        /// </summary>
        public string OptionsArg { get; set; }

        public bool Multiple { get; set; }

        public TreeAttribute(string options)
        {
            Options = options;
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "tree";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new { options = Options, optionsArg = OptionsArg, checkStrictly = CheckStrictly, multiple = Multiple };
        }
    }
}
