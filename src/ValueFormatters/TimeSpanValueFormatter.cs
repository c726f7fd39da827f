/*
 * Renders a TimeSpan in the invariant constant format, printing empty for null.
 */
using Sysato.ValueFormatters;
using System;

namespace Sysato.AspNetCore.ValueFormatters
{
    public class TimeSpanValueFormatter : IValueFormatter
    {
        public static readonly IValueFormatter Instance = new TimeSpanValueFormatter();

        public string? Format(FormattingContext context)
        {
            var val = context.Value as TimeSpan?;
            if (!val.HasValue) return string.Empty;

            // For example, 1 day, 2 hours, 3 minutes and 4 seconds prints as 1.02:03:04.
            return val?.ToString("c");
        }
    }
}
