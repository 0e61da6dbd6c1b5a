using System.Collections.Generic;
using System.Web;

namespace Conference.Models
{
    public interface IHomeRepository
    {
        /// <summary>
        /// Returns the customer with this name, or null; the caller checks the password.
        /// </summary>
        Customer LoginValidaterepo(string name, string Password);
        void SaveInDBrepo(Customer c);
        void Feedbackrepo(Feedback f);
        List<Customer> GetAllUsers();
    }
}
