/*
 * Copies selected property values from one object to another by reflection, and subclasses choose
 * the properties through FilterIncludeProperties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Sysato.AspNetCore.Binding
{
    public abstract class ModelUpdater<T>
    {
        protected abstract IEnumerable<PropertyInfo> FilterIncludeProperties(IEnumerable<PropertyInfo> properties);

        public ModelUpdater<T> Update(T source, T destination)
        {
            var simpleProperties = typeof(T).GetProperties().Where(x =>
            {
                var type = Nullable.GetUnderlyingType(x.PropertyType) ?? x.PropertyType;
                // Only primitives, decimal, string and DateTime, plain or nullable, are
                // candidates. Enums, Guid, DateTimeOffset and class-typed properties are never
                // copied.
                return type.IsPrimitive || type == typeof(decimal) || type == typeof(string) || type == typeof(DateTime);
            });

            foreach (var property in FilterIncludeProperties(simpleProperties))
            {
                var value = property.GetValue(source, null);
                // Each included property needs a public getter and setter, or reflection throws
                // here.
                property.SetValue(destination, value);
            }

            return this;
        }
    }
}
