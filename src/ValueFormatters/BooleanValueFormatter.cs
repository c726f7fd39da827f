/*
 * Renders a boolean as a check mark when true and as an empty string otherwise.
 */
using Sysato.ValueFormatters;
using Microsoft.Extensions.DependencyInjection;
using Moonlit.DependencyInjection;
using Moonlit.Domain;

namespace Sysato.AspNetCore.ValueFormatters
{
    public class BooleanValueFormatter : IValueFormatter
    {
        public static readonly IValueFormatter Instance = new BooleanValueFormatter();

        public string Format(FormattingContext context)
        {
            // A null value or one that is not a bool fails the cast and falls back to false, so it
            // also prints empty.
            var val = context.Value as bool? ?? false;
            return val ? "√" : "";
        }
    }
}
