/*
 * Supplies the current user's permission strings for HasCurrentUserPermission.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Sysato.AspNetCore.Authorization
{
    public interface IAuthorizeService
    {
        Task<IList<string>> GetCurrentUserPermissions();
    }
}
