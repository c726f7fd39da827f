/*
 * Renders a DateTime as a date only with the yyyy-MM-dd pattern.
 */
using Sysato.ValueFormatters;
using System;

namespace Sysato.AspNetCore.ValueFormatters
{
    public class DateValueFormatter : IValueFormatter
    {
        public static readonly IValueFormatter Instance = new DateValueFormatter();

        public string Format(FormattingContext context)
        {
            var val = context.Value as DateTime?;
            if (!val.HasValue) return string.Empty;

            if (val.Value == DateTime.MinValue) return string.Empty;

            // The time of day is dropped, not rounded, so a late-evening value keeps its own day.
            return val?.ToString("yyyy-MM-dd");
        }
    }
}
