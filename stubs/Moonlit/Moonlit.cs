// Stand-in for the Moonlit framework, which no registry serves: its core types, with the members
// that Sysato.AspNetCore calls.
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Moonlit
{
    public static class SystemClock
    {
        public static DateTime Now => DateTime.Now;
    }

    /// <summary>
    /// A fault in the program or its configuration.
    /// </summary>
    public class MoonlitFaultException(string message) : Exception(message);

    /// <summary>
    /// Bad input from the caller; its message is meant for the user.
    /// </summary>
    public class MoonlitValidationException(string message) : Exception(message);

    /// <summary>
    /// A business rule refused the operation.
    /// </summary>
    public class MoonlitBusinessException(string message) : Exception(message);

    [AttributeUsage(AttributeTargets.Class)]
    public class TypeAliasAttribute(string alias) : Attribute
    {
        public string Alias { get; } = alias;
    }

    public class EnumHelper
    {
        /// <summary>
        /// The member's [Display(Name)], or else its name.
        /// </summary>
        public string GetText(Enum value)
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>()?.GetName()
                   ?? value.ToString();
        }
    }

    /// <summary>
    /// The remote end of the current call.
    /// </summary>
    public interface IRemoteAccessor
    {
        string? IpAddress { get; }
        string? Name { get; }
    }
}

namespace Moonlit.Domain
{
    /// <summary>
    /// A class-based enumeration: its instances are the public static fields of the subclass.
    /// </summary>
    public abstract class Enumeration
    {
        protected Enumeration(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }

        /// <summary>
        /// The instance of T with that id, else null.
        /// </summary>
        public static T? FromValue<T>(int value) where T : Enumeration
        {
            return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(x => x.GetValue(null))
                .OfType<T>()
                .FirstOrDefault(x => x.Id == value);
        }
    }
}

namespace Moonlit.Utility
{
    public static class StringUtility
    {
        public static bool EqualsIgnoreCase(string? a, string? b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lower-cases the first letter: "UserName" gives "userName".
        /// </summary>
        public static string CamelCase(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : char.ToLowerInvariant(value[0]) + value.Substring(1);
        }
    }
}

namespace Moonlit.DependencyInjection
{
    public interface ITransientDependency;

    public interface IScopedDependency;

    public interface ISingletonDependency;
}

namespace Moonlit.Logging
{
    /// <summary>
    /// Names the log a class writes to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LogAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }
}

namespace Moonlit.DataAnnotations
{
    /// <summary>
    /// Valid for null or a number from 0 to 100.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class PercentAttribute : ValidationAttribute
    {
        public override bool IsValid(object? value)
        {
            if (value == null)
            {
                return true;
            }

            try
            {
                var number = Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
                return number >= 0 && number <= 100;
            }
            catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
            {
                return false;
            }
        }
    }
}
