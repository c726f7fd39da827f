/*
 * Abstract base for a formatting theme: a subclass supplies the value formatter factory, a JSON
 * reader for each member and a display name, which ToString returns.
 */
using Sysato.JsonReaders;
using Moonlit.Formatting;
using System;
using System.Reflection;

namespace Sysato.AspNetCore.Thematization
{
    /// <summary>
    /// 主题，格式化值的主题
    /// </summary>
    public abstract class Theme
    {
        public abstract IValueFormatterFactory CrateValueFormatterFactory(IServiceProvider serviceProvider);
        public abstract IJsonReader GetJsonReader(MemberInfo member);
        public abstract string Name { get; }
        public override string ToString()
        {
            return this.Name;
        }
    }
}
