/*
 * Class attribute that names and labels a form; the builder falls back to the camel-cased type
 * name for Name or Label left null.
 */
using System;

namespace Sysato.AspNetCore.DynamicForm
{
    /// <summary>
    /// 用于标记请求类型
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    [System.Diagnostics.DebuggerDisplay("{Name}:{Label}")]
    public class DynamicFormAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool IsReadonly { get; set; }
    }
}
