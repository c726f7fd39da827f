/*
 * Renders a DateTime as date and 24-hour time, with seconds but no fractions.
 */
using Sysato.ValueFormatters;
using System;

namespace Sysato.AspNetCore.ValueFormatters
{
    public class DateTimeValueFormatter : IValueFormatter
    {
        public static readonly IValueFormatter Instance = new DateTimeValueFormatter();

        public string Format(FormattingContext context)
        {
            var val = context.Value as DateTime?;
            if (!val.HasValue) return string.Empty;

            // MinValue stands for an unset value and prints as an empty string, like null.
            if (val.Value == DateTime.MinValue) return string.Empty;

            return val?.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
