/*
 * Name and text pair for an action permission, serialized as "name" and "text".
 */
using System;
using System.Text.Json.Serialization;

namespace Sysato.AspNetCore.Authorization
{
    public class ActionPermission
    {
        /// <summary>
        /// The obsolete error only blocks calls from compiled code. Reflection-based creation, such
        /// as deserialization, can still use this constructor.
        /// </summary>
        [Obsolete("不要在代码中使用", true)]
        public ActionPermission()
        {

        }
        public ActionPermission(string name, string text)
        {
            this.Name = name;
            this.Text = text;
        }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("text")]
        public string Text { get; set; }
    }
}
