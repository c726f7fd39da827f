/*
 * Plain data object with a Name, an Avator string and two string arrays, Access and Permissions.
 */
namespace Sysato.AspNetCore.Dtos
{
    public class CurrentUserDto
    {
        public string Name { get; set; }
        public string Avator { get; set; }
        public string[] Access { get; set; }
        public string[] Permissions { get; set; }
    }
}
