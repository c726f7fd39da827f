/*
 * Message severities numbered 1 to 3, so the default value 0 is unnamed.
 */
namespace Sysato.AspNetCore.SysatoProtocol;

public enum ResultMessageLevel
{
    Info = 1,
    Warning = 2,
    Error = 3,
}
