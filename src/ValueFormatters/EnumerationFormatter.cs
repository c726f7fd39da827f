/*
 * Renders an integer-like value as the name of the matching Enumeration subtype member.
 */
using Sysato.ValueFormatters;
using Microsoft.Extensions.DependencyInjection;
using Moonlit.DependencyInjection;
using Moonlit.Domain;
using System;

namespace Sysato.AspNetCore.ValueFormatters
{
    public class EnumerationFormatter<T> : IValueFormatter, ITransientDependency where T : Enumeration
    {
        public string Format(FormattingContext context)
        {
            if (context.Value == null) return string.Empty;
            try
            {
                // Convert.ToInt32 accepts numbers and numeric strings, for example "3" becomes 3;
                // a conversion or lookup failure falls back to the raw ToString text.
                return Enumeration.FromValue<T>(Convert.ToInt32(context.Value))?.Name!;
            }
            catch (Exception)
            {
                return context.Value.ToString()!;
            }
        }
    }
}
