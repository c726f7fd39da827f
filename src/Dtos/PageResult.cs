/*
 * One page of a list result: the items, page number, page size and total count, plus an Exts
 * dictionary for extra values.
 */
using System.Collections.Generic;

namespace Sysato.AspNetCore.Dtos
{


    public class PageResult<T>
    {
        /// <summary>
        /// Starts as an empty dictionary, so AddExt can write without a null check.
        /// </summary>
        public Dictionary<string, object> Exts { get; set; } = new Dictionary<string, object>();

        public PageResult(List<T> items, int pageNum, int pageSize, long totalCount)
        {
            Items = items;
            PageNum = pageNum;
            PageSize = pageSize;
            TotalCount = totalCount;
        }

        /// <summary>
        /// Overwrites an existing key instead of throwing and returns this, so calls chain, e.g.
        /// AddExt("sum", 10).AddExt("avg", 2) leaves two entries.
        /// </summary>
        public PageResult<T> AddExt(string key, object value)
        {
            this.Exts[key] = value;
            return this;
        }
        public List<T> Items { get; set; }

        public int PageNum { get; set; }

        public int PageSize { get; set; }

        /// <summary>
        /// A long, so counts above int range are kept while PageNum and PageSize stay int.
        /// </summary>
        public long TotalCount { get; set; }
    }
}
