/*
 * Class attribute that stores the Type passed to its constructor in BuilderType, with no check on
 * what that type is.
 */
using System;

namespace Sysato.AspNetCore.DynamicForm
{
    /// <summary>
    /// 使用自定义的表单构造器，<see cref="DynamicFormBuilder"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class FormMetadataBuilderAttribute : Attribute
    {
        public Type BuilderType { get; }

        public FormMetadataBuilderAttribute(Type builderType)
        {
            BuilderType = builderType;
        }
    }
}
