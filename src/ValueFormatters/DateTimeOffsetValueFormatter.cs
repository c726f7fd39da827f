/*
 * Renders a DateTimeOffset as date and 24-hour time with the yyyy-MM-dd HH:mm:ss pattern, printing
 * empty for null or unset values.
 */
using Sysato.ValueFormatters;
using Microsoft.Extensions.DependencyInjection;
using Moonlit.DependencyInjection;
using Moonlit.Domain;
using System;

namespace Sysato.AspNetCore.ValueFormatters
{
    public class DateTimeOffsetValueFormatter : IValueFormatter
    {
        public static readonly IValueFormatter Instance = new DateTimeOffsetValueFormatter();

        public string Format(FormattingContext context)
        {
            var val = context.Value as DateTimeOffset?;
            if (!val.HasValue) return string.Empty;

            if (val.Value == DateTimeOffset.MinValue) return string.Empty;

            // The offset is not printed, so values at the same local clock time under different
            // offsets give the same text.
            return val?.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
