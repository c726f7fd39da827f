namespace Sysato.ValueFormatters
{
    /// <summary>
    /// Turns a value into the text shown to the user.
    /// </summary>
    public interface IValueFormatter
    {
        string? Format(FormattingContext context);
    }

    public class FormattingContext
    {
        public object? Value { get; set; }

        /// <summary>
        /// The scope that formatters resolve their helpers from.
        /// </summary>
        public IServiceProvider ServiceProvider { get; set; }
    }
}
