/*
 * Lets a property name any client control type and give its parameters as compact text, which is
 * rewritten into JSON and parsed into a dictionary.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Sysato.AspNetCore.DynamicForm.Controls
{
    public class CustomControlAttribute : ControlAttribute
    {
        public string ClientType { get; }
        public string Parameters { get; }

        public CustomControlAttribute(string clientType, string parameters)
        {
            ClientType = clientType;
            Parameters = parameters;
        }

        public override bool IsCustom => true;

        public override string GetClientType(PropertyInfo propertyInfo)
        {
            return ClientType;
        }

        public override object GetClientParams(PropertyInfo propertyInfo)
        {
            // Null, empty or blank text yields an empty object without any parsing.
            if (string.IsNullOrWhiteSpace(Parameters))
            {
                return new object();
            }

            var p = Parameters;
            // Keys must be bare and string values single-quoted, e.g. a:1,b:'x' becomes
            // "a":1,"b":"x" after these four steps; ^ matches only once, at the start.
            p = Regex.Replace(p, @"\:", "\":");
            p = Regex.Replace(p, @",", ",\"");
            p = Regex.Replace(p, @"^", "\"");
            p = Regex.Replace(p, @"'", "\"");


            // The braces complete the JSON object; values come back as JsonElement, and malformed
            // text makes Deserialize throw JsonException.
            return JsonSerializer.Deserialize<Dictionary<string, object>>("{" + p + "}");
        }
    }
}
