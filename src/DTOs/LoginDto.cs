/*
 * Body for the login endpoint, which looks up Email and checks Password through UserManager.
 */
namespace API.DTOs
{
    public class LoginDto
    {
        public required string Email { get; set; }
        public required string Password { get; set; }
    }
}
