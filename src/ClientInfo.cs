namespace Sysato.AspNetCore
{
    /// <summary>
    /// The calling client's version and platform.
    /// </summary>
    public class ClientInfo
    {
        public int Version { get; set; }
        public string Platform { get; set; }
    }
}
