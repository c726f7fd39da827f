using Sysato.Passport;

namespace Sysato.AspNetCore
{
    /// <summary>
    ///     授权令牌存储
    /// </summary>
    public interface IAuthorizeTokenStore
    {
        /// <summary>
        ///     获取
        /// </summary>
        AuthorizeToken? Get(string sid);

        /// <summary>
        ///     保存
        /// </summary>
        void Set(string sid, AuthorizeToken authorizeToken);
    }
}
