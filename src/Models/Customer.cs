/*
 * Entity row for a customer account, used by sign-up, login and profile editing.
 */
using System.Web;

namespace Conference.Models
{
    public class Customer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
