/*
 * Tests one action name against the current user's permission list.
 */
using System.Linq;
using System.Threading.Tasks;
using Moonlit.Utility;

namespace Sysato.AspNetCore.Authorization;

public static class AuthorizeServiceExtensions
{
    public static async Task<bool> HasCurrentUserPermission(this IAuthorizeService authorizeService,
        string fullActionName)
    {
        // Each entry is matched whole. A bare "*" grants everything; any other entry must equal
        // fullActionName under StringUtility.EqualsIgnoreCase. An empty list denies.
        return (await authorizeService.GetCurrentUserPermissions()).Any(
            x => x == "*" || StringUtility.EqualsIgnoreCase(x, fullActionName)
        );
    }
}
