namespace Sysato.AspNetCore.HttpAccessLog
{
    /// <summary>
    /// Names the "http access" log category; ClientValidationMiddleware's logger takes it.
    /// </summary>
    public class HttpAccessLogMiddleware
    {
    }
}
