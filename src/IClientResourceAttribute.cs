/*
 * Contract that exposes one read-only ResourceName string.
 */
namespace Sysato.AspNetCore
{
    public interface IClientResourceAttribute
    {
        string ResourceName { get; }
    }
}
