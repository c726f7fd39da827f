/*
 * Adds a GraphQL string field, always named type_fmt, that turns an entity's integer value into
 * the Name of the matching Enumeration.
 */
using GraphQL.Types;
using Moonlit.Domain;
using System;
using System.Linq.Expressions;

namespace Sysato.AspNetCore.Utility
{
    public static class ObjectGraphTypeUtility
    {
        public static void AddEnumFormatter<TEntity, TEnumeration>(this ComplexGraphType<TEntity> self, Expression<Func<TEntity, int>> getter) where TEnumeration : Enumeration
        {
            // Compiled once, at registration; each resolve runs it on the source object, and the
            // field is null when FromValue returns null.
            var compiledFunc = getter.Compile();
            self.Field<StringGraphType, string>("type_fmt").Resolve(
            ctx =>
            {
                var typeId = compiledFunc(ctx.Source);
                var enumeration = Enumeration.FromValue<TEnumeration>(typeId);
                return enumeration?.Name;
            });
        }
    }
}
