/*
 * Describes one generated form: its name, label and read-only flag, the fields in property order,
 * and the field groups.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Sysato.AspNetCore.DynamicForm
{
    /// <summary>
    /// 动态表单对象
    /// </summary>
    public class DynamicFormData
    {
        /// <summary>
        /// 表单名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 表单标签
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Copied from DynamicFormAttribute.IsReadonly, and false when the class has no such
        /// attribute.
        /// </summary>
        public bool IsReadonly { get; set; }

        /// <summary>
        /// 表单字段
        /// </summary>
        public List<DynamicFormFieldData> Fields { get; set; } = new List<DynamicFormFieldData>();

        /// <summary>
        /// 字段分组
        /// </summary>
        public List<DynamicFormGroupData> Groups { get; set; }=new List<DynamicFormGroupData>();

    }
}
