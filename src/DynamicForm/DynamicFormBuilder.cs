/*
 * Builds client form descriptions from classes by reflection. Each readable property becomes a
 * field, and its key, label, tips, group, span, editability, validation rules and control come
 * from its attributes or its type. Types collect in a shared static list through AddType;
 * DynamicFormTypeBootSetup adds every type marked with DynamicFormAttribute. CreateAll builds one
 * form per listed type, in the order they were added, and forms are rebuilt on every call, never
 * cached.
 */
using Sysato.AspNetCore.DynamicForm.Controls;
using Moonlit.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using ControlAttribute = Sysato.AspNetCore.DynamicForm.Controls.ControlAttribute;

namespace Sysato.AspNetCore.DynamicForm
{
    /// <summary>
    /// 根据DynamicFormAttribute特性生成表单数据
    /// </summary>
    public static class DynamicFormBuilder
    {
        /// <summary>
        /// 构建所有的表单
        /// </summary>
        /// <returns></returns>
        public static List<DynamicFormData> CreateAll() => _types.Select(x=> Create(x)).ToList();
        public static DynamicFormData Create<T>() => Create(typeof(T));
        /// <summary>
        /// Reads the class's form attribute first, then walks the properties in the order
        /// GetProperties returns them.
        /// </summary>
        public static DynamicFormData Create(Type t)
        {
            var dynamicForm = new DynamicFormData();
            var dAttr = t.GetCustomAttribute<DynamicFormAttribute>();

            // Without a DynamicFormAttribute, or with Name or Label left null, each falls back to
            // the type name passed through CamelCase.
            dynamicForm.Name = dAttr?.Name ?? t.Name.CamelCase();
            dynamicForm.Label = dAttr?.Label ?? t.Name.CamelCase();
            dynamicForm.IsReadonly = dAttr?.IsReadonly ?? false;


            // Only readable properties become fields, and each is added to the list before it is
            // filled, so field order follows property order.
            foreach (var propertyInfo in t.GetProperties().Where(x => x.CanRead).ToList())
            {
                var displayAttribute = propertyInfo.GetCustomAttribute<DisplayAttribute>();
                var fieldAttribute = propertyInfo.GetCustomAttributes().OfType<DynamicFormFieldAttribute>().FirstOrDefault();
                // A non-empty BindTo replaces the camel-cased property name as the key; that key
                // also becomes the label when no DisplayAttribute is present.
                var key = string.IsNullOrEmpty(fieldAttribute?.BindTo) ? propertyInfo.Name.CamelCase() : fieldAttribute.BindTo;
                var field = new DynamicFormFieldData();
                dynamicForm.Fields.Add(field);
                // Required is set straight from RequiredAttribute; the same attribute also yields
                // a rule in the loop below.
                if (propertyInfo.GetCustomAttribute<RequiredAttribute>() != null)
                {
                    field.Required = true;
                }

                field.Key = key;

                // GetName, GetDescription and GetGroupName return null for parts the
                // DisplayAttribute leaves unset.
                if (displayAttribute != null)
                {
                    field.Label = displayAttribute.GetName();
                    field.Tips = displayAttribute.GetDescription();
                    field.Group = displayAttribute.GetGroupName();
                }
                else
                {
                    field.Label = key;
                }

                // Falls back to normal when there is no DynamicFormFieldAttribute; GetEditable
                // throws for an undefined enum value.
                field.Editable = fieldAttribute?.GetEditable()??"normal";

                var ruleList = new List<object>();
                // Every ValidationAttribute needs a rule registered for its exact type, otherwise
                // the factory throws NotSupportedException and Create fails for the whole form,
                // e.g. a RangeAttribute on any property.
                foreach ( var validationAttribute in propertyInfo.GetCustomAttributes<ValidationAttribute>())
                {
                    //添加验证规则
                    var ruleData = ValidationRuleFactory.GetValidationRule(validationAttribute).GetRuleData(new GetRuleContext()
                    {
                        ValidAttr = validationAttribute
                    });

                    // Null rule data is dropped, so a rule can return null to send nothing.
                    if(ruleData != null)
                    {
                        ruleList.Add(ruleData);
                    }
                }
                field.SetValidationRule(ruleList);
                // Only a missing DynamicFormFieldAttribute gives the full width of 24; an
                // attribute that leaves Span unset gives 0.
                field.Span = fieldAttribute?.Span ?? 24;
                // An explicit ControlAttribute wins and skips the type-based defaults below; only
                // the first one found is used.
                var controlAttr = propertyInfo.GetCustomAttributes().OfType<ControlAttribute>().FirstOrDefault();
                if (controlAttr != null)
                {
                    field.SetControl(controlAttr, propertyInfo);
                    continue;
                }

                // A public setter gives a textbox, which the type checks below replace for bool,
                // int and DateTime, because SetControl overwrites it. A property of another type
                // with no public setter keeps a null Type.
                if (propertyInfo.GetSetMethod()?.IsPublic ?? false)
                {
                    field.SetControl(new TextboxAttribute(), propertyInfo);
                }
                // Checked even without a public setter, so a get-only bool still becomes a
                // checkbox.
                if (propertyInfo.PropertyType == typeof(bool) || propertyInfo.PropertyType == typeof(bool?))
                {
                    field.SetControl(new CheckboxAttribute(), propertyInfo);
                }
                else if (propertyInfo.PropertyType == typeof(int) || propertyInfo.PropertyType == typeof(int?))
                {
                    field.SetControl(new NumberAttribute(), propertyInfo);

                }
                else if (propertyInfo.PropertyType == typeof(DateTime) || propertyInfo.PropertyType == typeof(DateTime?))
                {
                    // Only DataType(DataType.Date), whose type name is Date, selects the date-only
                    // picker; any other DataType, or none, gives the date-time picker.
                    if (propertyInfo.GetCustomAttribute<DataTypeAttribute>()?.GetDataTypeName() == "Date")
                    {
                        field.SetControl(new DateAttribute(), propertyInfo);
                    }
                    else
                    {
                        field.SetControl(new DateTimeAttribute(), propertyInfo);
                    }
                }
            }

            return dynamicForm;
        }
        /// <summary>
        /// Shared by all callers for the life of the process; AddType does not check for
        /// duplicates, so a type added twice gives two forms from CreateAll.
        /// </summary>
        private static List<Type> _types = new List<Type>();
        public static void AddType(Type type)
        {
            _types.Add(type);
        }
    }
}
