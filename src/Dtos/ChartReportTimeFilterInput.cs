/*
 * Holds a report's date range and time granularity, and hands the date calculations to the
 * ChartReportTimeType found from TimeType. The end date and the date list come from that type,
 * while the begin date is returned as entered.
 */
using Sysato.AspNetCore.Enumerations;
using Moonlit.Domain;
using System;
using System.Collections.Generic;

namespace Sysato.AspNetCore.Dtos
{
    public class ChartReportTimeFilterInput 
    {
        public DateTime DateBegin { get; set; }
        public DateTime DateEnd { get; set; }
        /// <summary>
        /// Defaults to the Daily id, so input that omits TimeType is treated as daily.
        /// </summary>
        public int TimeType { get; set; } = ChartReportTimeType.Daily.Id;

        public DateTime GetDateBegin()
        {
            return DateBegin;
        }

        public DateTime GetDateEnd()
        {
            return GetReportTimeType().GetDateEnd(DateEnd);
        }

        public IEnumerable<DateTime> GetDateList()
        {
            // Uses the begin date as given and the end date after the time type has adjusted it.
            return GetReportTimeType().GetDateList(GetDateBegin(), GetDateEnd());
        }

        private ChartReportTimeType GetReportTimeType()
        {
            // Resolved again on every call, so changing TimeType affects all later results.
            return ChartReportTimeType.FromValue<ChartReportTimeType>(this.TimeType);
        }

        public string FormatLabel(DateTime date)
        {
            return GetReportTimeType().FormatLabel(date);
        }
    }
}
