/*
 * Paging input read by Paged: a 1-based PageNum, PageSize, and a RequestId echoed back in the
 * result.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc;

namespace Sysato.AspNetCore.Controllers
{
    public interface IPagedQuery
    {
        public string RequestId { get; set; }

        public int PageSize { get; set; }

        public int PageNum { get; set; }
    }
}
