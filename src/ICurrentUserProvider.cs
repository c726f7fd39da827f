/*
 * Contract with one method that returns a CurrentUser.
 */
namespace Sysato.AspNetCore
{
    public interface ICurrentUserProvider
    {
        CurrentUser GetCurrentUser();
    }
}
