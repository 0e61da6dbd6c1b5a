/*
 * Plain holder of a name, email and password; unlike Customer it has no Id.
 */
using System.Web;

namespace Conference.Models
{
    public class Usermetadata
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
