/*
 * Sealed login result carrying the user's id, name, role, UserSn and type.
 */
using System.Text.Json.Serialization;

namespace Sysato.AspNetCore.Authorization
{
    public sealed class LoginResult
    {

        public string UserName { get; set; }

        public string Role { get; set; }

        public string UserSn { get; set; }

        /// <summary>
        /// Success fills all five properties at once.
        /// </summary>
        public static LoginResult Success(long userId, string userName, string role, string userSn, string userType)
        {
            return new LoginResult { Role = role, UserName = userName, UserSn = userSn, UserId = userId, UserType = userType };
        }

        public string UserType { get; set; }

        public long UserId { get; set; }
    }
}
