/*
 * Looks up a string by key through a single GetString method.
 */
namespace Sysato.AspNetCore
{
    /// <summary>
    /// 约定多资源的访问接口
    /// </summary>
    public interface IResource
    {
        string GetString(string key);
    }
}
