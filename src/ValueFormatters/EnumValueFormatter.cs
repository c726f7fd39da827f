/*
 * Renders an enum member as the text supplied by an EnumHelper that is resolved from the context's
 * service provider. A value that is not an enum gives an empty string.
 */
using Sysato.ValueFormatters;
using Microsoft.Extensions.DependencyInjection;
using Moonlit;
using Moonlit.DependencyInjection;
using System;

namespace Sysato.AspNetCore.ValueFormatters
{
    [TypeAlias("EnumFormatter")]
    public class EnumValueFormatter : IValueFormatter, IScopedDependency
    {
        public static readonly IValueFormatter Instance = new EnumValueFormatter();

        public string? Format(FormattingContext context)
        {
            // The helper is resolved before the type check, so it must be registered even for
            // non-enum values.
            var helper = context.ServiceProvider.GetRequiredService<EnumHelper>();

            if (context.Value is Enum enumValue)
            {
                return helper.GetText(enumValue);
            }

            return string.Empty;
        }
    }
}
