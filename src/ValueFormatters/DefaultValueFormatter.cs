/*
 * Fallback formatter that prints the value's own ToString text, or an empty string when the value
 * is null.
 */
using Sysato.ValueFormatters;

namespace Sysato.AspNetCore.ValueFormatters
{
    public class DefaultValueFormatter : IValueFormatter
    {
        public static DefaultValueFormatter Instance = new DefaultValueFormatter();

        public string Format(FormattingContext context)
        {
            return context.Value?.ToString() ?? "";
        }
    }
}
