using Moonlit.Domain;

namespace Sysato.AspNetCore.Enumerations
{
    /// <summary>
    /// The time unit of a chart report.
    /// </summary>
    public class ChartReportTimeType : Enumeration
    {
        public static readonly ChartReportTimeType Daily = new ChartReportTimeType(1, "Daily");

        public ChartReportTimeType(int id, string name) : base(id, name)
        {
        }

        /// <summary>
        /// The last moment of the end day.
        /// </summary>
        public DateTime GetDateEnd(DateTime end)
        {
            return end.Date.AddDays(1).AddTicks(-1);
        }

        /// <summary>
        /// Each day from the begin day to the end day, both included.
        /// </summary>
        public IEnumerable<DateTime> GetDateList(DateTime begin, DateTime end)
        {
            for (var date = begin.Date; date <= end.Date; date = date.AddDays(1))
            {
                yield return date;
            }
        }

        public string FormatLabel(DateTime date)
        {
            return date.ToString("yyyy-MM-dd");
        }
    }
}
