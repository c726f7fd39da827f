/*
 * Holds data items together with an id and a timestamp string.
 */
namespace Sysato.AspNetCore.DataSource
{
    public class DataSourceDto
    {
        public object? Items { get; set; }

        public string? Timestamp { get; set; }
        
        public string? Id { get; set; }
    }
}
