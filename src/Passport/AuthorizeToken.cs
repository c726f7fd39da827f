using Moonlit.Utility;

namespace Sysato.Passport
{
    /// <summary>
    /// The privileges granted to a signed-in user, kept in the IAuthorizeTokenStore.
    /// </summary>
    public class AuthorizeToken
    {
        public string[] Privileges { get; set; } = new string[] { };

        /// <summary>
        /// True when a privilege equals the action, ignoring case.
        /// </summary>
        public bool IsInRole(string action)
        {
            return Privileges.Any(x => StringUtility.EqualsIgnoreCase(x, action));
        }
    }
}
