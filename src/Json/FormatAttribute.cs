/*
 * Marks any target with a format name string; it may be applied several times to the same target
 * and is not inherited.
 */
using System;

namespace Sysato.AspNetCore.Json
{
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class FormatAttribute : Attribute
    {
        public string FormatName { get; }

        public FormatAttribute(string formatName)
        {
            FormatName = formatName;
        }
    }
}
