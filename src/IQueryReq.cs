/*
 * Paging and sorting request: page size, page index and a sort string.
 */
namespace Sysato.AspNetCore
{
    public interface IQueryReq
    {
        int PageSize { get; set; }
        int PageIndex { get; set; }
        string Sort { get; set; }
    }
}
