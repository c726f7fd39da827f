namespace Sysato.AspNetCore
{
    /// <summary>
    /// The signed-in user of the current request.
    /// </summary>
    public class CurrentUser
    {
        public CurrentUser(long id, string name, string role)
        {
            Id = id;
            Name = name;
            Role = role;
        }

        public long Id { get; }
        public string Name { get; }
        public string Role { get; }
    }
}
