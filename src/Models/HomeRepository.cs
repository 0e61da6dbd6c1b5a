/*
 * Backs HomeController's login, sign-up and feedback, with one short-lived RecordsEntities context
 * per call. The login lookup turns any failure into null, while the save methods rethrow, so
 * callers handle both outcomes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;


namespace Conference.Models
{
    public class HomeRepository : IHomeRepository
    {
        /// <summary>
        /// Matches on Name only, with an exact, case-sensitive comparison. The Password argument is
        /// not used here; HomeController compares it. A missing name makes First throw, which the
        /// catch turns into null.
        /// </summary>
        public Customer LoginValidaterepo(string name, string Password)
        {
            RecordsEntities context = new RecordsEntities();
            try
            { return context.Customers.First(x => x.Name.Equals(name)); }
            catch (Exception e)
            {
                return null;
            }
        }

        public List<Customer> GetAllUsers()
        {
            RecordsEntities context = new RecordsEntities();
            List<Customer> list = context.Customers.ToList();
            return list;
        }
        public void SaveInDBrepo(Customer c)
        {
            try { 
            RecordsEntities context = new RecordsEntities();
            context.Customers.Add(c);
            context.SaveChanges(); }
            catch(Exception e)
            { throw; }
        }


         public void Feedbackrepo(Feedback f)
        {

            try { 
            RecordsEntities context = new RecordsEntities();

                context.Feedbacks.Add(f);

            context.SaveChanges(); }
            catch(Exception e)
            { throw; }
        }

    }
}
