/*
 * Maps a property to the label client control and passes the constructor's value type string
 * through unchanged as valueType.
 */
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class LabelAttribute : ControlAttribute
    {
        public string ValueType { get; }

        public LabelAttribute(string valueType)
        {
            ValueType = valueType;
        }

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return "label";
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            return new { valueType = ValueType };
        }
    }
}
