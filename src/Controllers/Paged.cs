/*
 * Holds one page of results with its page number, page size, total count and the request's
 * RequestId. Create projects rows with an expression inside the query. CreateList loads the page's
 * entities first, then maps them in memory with any delegate. Both run two queries: one for the
 * page and one Count over the unpaged query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;

namespace Sysato.AspNetCore.Controllers
{
    public class Paged<T>
    {
        public int PageNum { get; set; }
        public int PageSize { get; set; }
        public List<T> Items { get; set; }

        /// <summary>
        /// The result type comes from TDto; the class's own T plays no part.
        /// </summary>
        public static Paged<TDto> Create<TEntity, TDto>(IQueryable<TEntity> query, IPagedQuery pagedQuery,
            Expression<Func<TEntity, TDto>> func)
        {
            // PageNum is 1-based, so skip is (PageNum - 1) * PageSize: PageNum 3 with PageSize 10
            // skips 20 rows and takes rows 21 to 30.
            var items = query.Skip(pagedQuery.PageNum * pagedQuery.PageSize - pagedQuery.PageSize)
                .Take(pagedQuery.PageSize)
                .Select(func)
                .ToList();
            // The count ignores Skip and Take, so it gives all matching rows, not just the page.
            var count = query.Count();

            return new Paged<TDto>
            {
                Items = items,
                RequestId = pagedQuery.RequestId,
                PageNum = pagedQuery.PageNum,
                PageSize = pagedQuery.PageSize,
                TotalCount = count,
            };
        }

        public string RequestId { get; set; }

        public static Paged<TDto> CreateList<TEntity, TDto>(IQueryable<TEntity> query, IPagedQuery pagedQuery,
            Func<TEntity, TDto> func)
        {
            var items = query.Skip(pagedQuery.PageNum * pagedQuery.PageSize - pagedQuery.PageSize)
                .Take(pagedQuery.PageSize)
                .ToList()
                .Select(func)
                .ToList();
            var count = query.Count();

            return new Paged<TDto>
            {
                Items = items,
                RequestId = pagedQuery.RequestId,
                PageNum = pagedQuery.PageNum,
                PageSize = pagedQuery.PageSize,
                TotalCount = count,
            };
        }

        public int TotalCount { get; set; }

        /// <summary>
        /// Exts starts empty and neither factory fills it.
        /// </summary>
        public Dictionary<string, object> Exts { get; set; } = new Dictionary<string, object>();
    }
}
