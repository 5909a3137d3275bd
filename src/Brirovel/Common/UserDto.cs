/*
 * Plain data holder for a user's id and display name.
 */
namespace Brirovel.Common
{
    public class UserDto
    {
        public string UserId { get; set; }
        public string DisplayName { get; set; }
    }
}
