/*
 * Maps a property to the treeselect client control and sends only the options name given to the
 * constructor.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class TreeSelectAttribute : ControlAttribute
    {
        public string Options { get; }

        public TreeSelectAttribute(string options)
        {
            Options = options;
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "treeselect";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new { options = Options };
        }
    }
}
