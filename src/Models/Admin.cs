/*
 * Entity row for an administrator account, matched by username and password at login.
 */
using System.Web;

namespace Conference.Models
{
    public class Admin
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
