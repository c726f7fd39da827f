/*
 * A string-to-decimal dictionary that also carries one separate Label and Value pair.
 */
using System.Collections.Generic;

namespace Sysato.AspNetCore.Dtos
{
    public class ChartReportSeries : Dictionary<string, decimal>
    {
        public string Label { get; set; }
        public decimal Value { get; set; }
    }
}
