namespace Sysato.AspNetCore.WebConsole
{
    /// <summary>
    /// Export = false leaves the property out of an export; unmarked properties are exported.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExcelExportAttribute : Attribute
    {
        public bool Export { get; set; } = true;
    }
}
