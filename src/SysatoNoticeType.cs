/*
 * Notice kinds with explicit values; ReRegistration is 1, so zero is unnamed.
 */
namespace Sysato.AspNetCore
{
    public enum SysatoNoticeType
    {
        ReRegistration = 1
    }
}
