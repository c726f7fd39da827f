/*
 * Defines the attribute that sets a property's span, key binding and editability, and the field
 * record the builder fills with key, label, control, parameters, tips, group, rules and flags.
 * SetControl copies the client type, parameters and custom flag from a control attribute and
 * replaces any earlier control. A separate class attribute can be applied several times to declare
 * named groups.
 */
using Sysato.AspNetCore.DynamicForm.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text.Json.Serialization;

namespace Sysato.AspNetCore.DynamicForm
{

    /// <summary>
    /// 标记需要渲染为动态表单的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DynamicFormFieldAttribute : Attribute
    {
        /// <summary>
        /// 栅格列宽 1-24
        /// </summary>
        public int Span { get; set; }

        /// <summary>
        /// 绑定到属性，可不指定，默认以字段名称的小写开始命名法
        /// </summary>
        public string BindTo { get; set; }

        /// <summary>
        /// 属性是否可编辑
        /// </summary>
        public EditableEnum Editable { get; set; }

        /// <summary>
        /// Turns the enum into the text the client expects, e.g. ReadOnly gives readonly; any value
        /// outside the three listed members, such as a cast integer, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetEditable()
        {
            switch (Editable)
            {
                case EditableEnum.Normal: return "normal";
                case EditableEnum.ReadOnly: return "readonly";
                case EditableEnum.Disabled: return "disabled";
                default: throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// 动态表单的字段配置
    /// </summary>
    public class DynamicFormFieldData
    {
        public string Key { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// The client control name from the control attribute; it stays null when no control
        /// applies.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// An anonymous object, an empty object or a dictionary, depending on the control
        /// attribute.
        /// </summary>
        public object Params { get; set; }

        public string Tips { get; set; }

        public string Group { get; set; }

        /// <summary>
        /// 栅格列宽 1-24
        /// </summary>
        public int Span { get; set; }
        public List<object> ValidationRules { get; set; }

        public bool Required { get; set; }
        public bool IsCustom { get; set; }

        public string Editable { get; set; }

        /// <summary>
        /// Calling it again overwrites all three values, which lets the builder replace its textbox
        /// default with a type-specific control.
        /// </summary>
        public void SetControl(ControlAttribute attr,PropertyInfo propertyInfo)
        {
            Type = attr.GetClientType(propertyInfo);
            Params = attr.GetClientParams(propertyInfo);
            IsCustom = attr.IsCustom;

        }

        /// <summary>
        /// Stores the list it is given, without copying it.
        /// </summary>
        public void SetValidationRule(List<object> ruleDatas)
        {
            this.ValidationRules = ruleDatas;
        }
    }

    /// <summary>
    /// A group name and label; the builder does not fill the Groups list.
    /// </summary>
    public class DynamicFormGroupData
    {
        public string Label { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 设置表单的分组信息，名称和显示文本
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DynamicFormGroupAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
    }
}
