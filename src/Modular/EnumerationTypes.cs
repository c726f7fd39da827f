namespace Sysato.AspNetCore.Modular
{
    /// <summary>
    /// The Enumeration types found by EnumerationTypeInstaller.
    /// </summary>
    public static class EnumerationTypes
    {
        public static List<Type> EnumTypes { get; } = new List<Type>();
    }
}
