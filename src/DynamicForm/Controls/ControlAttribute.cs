/*
 * Base for property attributes that tell the form builder which client control to render, and with
 * which parameters.
 */
using System;
using System.Reflection;

namespace Sysato.AspNetCore.DynamicForm.Controls
{

    [AttributeUsage(AttributeTargets.Property)]
    public abstract class ControlAttribute : Attribute
    {
        public abstract string GetClientType(PropertyInfo propertyInfo);
        public abstract object GetClientParams(PropertyInfo propertyInfo);

        /// <summary>
        /// Copied into the field's IsCustom by SetControl.
        /// </summary>
        public virtual bool IsCustom => false;
    }


}
