/*
 * Copies simple properties except those named by Ignore lambdas. The lambdas are reduced to member
 * names when Update asks for the property filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Sysato.AspNetCore.Binding
{
    public class ExcludeModelUpdater<T> : ModelUpdater<T>
    {
        public ExcludeModelUpdater<T> Ignore(Expression<Func<T, object>> ignore)
        {
            _ignores.Add(ignore);
            return this;
        }

        protected override IEnumerable<PropertyInfo> FilterIncludeProperties(IEnumerable<PropertyInfo> properties)
        {
            var excludeList = _ignores.Select(prop =>
            {
                // A value-type member arrives boxed as a Convert UnaryExpression around the
                // member, as in x => x.Age, and its operand must be a member access or the cast
                // throws. Only the last name counts, so x => x.Address.City excludes a top-level
                // City. Any other shape yields "", which excludes nothing.
                return prop.Body switch
                {
                    MemberExpression me => me.Member.Name,
                    UnaryExpression ue => ((MemberExpression)ue.Operand).Member.Name,
                    _ => ""
                };

            }).ToList();
            return properties
                .Where(x => !excludeList.Contains(x.Name))
                .ToList();
        }

        private List<Expression<Func<T, object>>> _ignores = new ();
    }
}
