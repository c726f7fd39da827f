/*
 * Renders a DateTimeOffset as a date only, using the yyyy-MM-dd pattern.
 */
using Sysato.ValueFormatters;
using System;

namespace Sysato.AspNetCore.ValueFormatters
{
    public class DateOffsetValueFormatter : IValueFormatter
    {
        public static readonly IValueFormatter Instance = new DateOffsetValueFormatter();

        public string Format(FormattingContext context)
        {
            var val = context.Value as DateTimeOffset?;
            if (!val.HasValue) return string.Empty;

            // MinValue is treated as an unset date and printed empty, the same as null.
            if (val.Value == DateTimeOffset.MinValue) return string.Empty;

            return val?.ToString("yyyy-MM-dd");
        }
    }
}
