/*
 * Maps a property to the textarea client control and sends its row count as rows, five unless it
 * is set.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class TextareaAttribute : ControlAttribute
    {
        public int Rows { get; set; } = 5;

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new
            {
                rows = Rows
            };
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "textarea";
        }
    }
}
