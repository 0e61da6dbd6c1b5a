/*
 * Serves the public pages and handles customer sign-up, login and feedback. Page actions only
 * render their views. LoginValidate and SaveInDB go through the injected IHomeRepository, put the
 * customer in Session and redirect to the Booking action of the Customer controller. CheckUser and
 * abc open a RecordsEntities context directly. A static counter, shared by every request and every
 * controller instance, counts failed logins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Conference.Models;

namespace Conference.Controllers
{
    public class HomeController : Controller
    {IHomeRepository rep;
/// <summary>
/// Static, so the value outlives the per-request controller instance and is shared by all users. It
/// is incremented on each failed login and copied into ViewBag.countone at the start of the next
/// attempt.
/// </summary>
static int count = 0;
        /// <summary>
        /// All persistence for login, sign-up and feedback goes through this repository.
        /// </summary>
        public HomeController(IHomeRepository obj)
        {
            this.rep = obj;
        }
        public ActionResult Index()
        {
           
           
           
            return View();
        }

        public ActionResult Index1()
        {
           
           
           
            return View();
        }
       
        /// <summary>
        /// Loads every customer and returns JSON true when no Name equals the given one, or an
        /// error message string otherwise. MVC remote validation expects this true-or-message
        /// shape. string.Equals is ordinal and case-sensitive, so an existing "Ann" does not block
        /// "ann".
        /// </summary>
        public JsonResult CheckUser(string Name)
        {
            RecordsEntities entity = new RecordsEntities();


            List<Customer> list = entity.Customers.ToList();
            foreach (Customer u in list)
            {
                if (u.Name.Equals(Name))
                {
                    // AllowGet is required because a JsonResult refuses GET requests by default.
                    return Json("UserName Alreaddy Exists", JsonRequestBehavior.AllowGet);
                }

            }
            
        return Json(true, JsonRequestBehavior.AllowGet);
        }
        [HttpGet]
        public ActionResult AboutUs()
        {
            
            return View();
        }
        [HttpGet]
        public ActionResult OurWork()
        {

            return View();
        }
        [HttpGet]
        public ActionResult ContactUs()
        {

            return View();
        }
        [HttpGet]
        public ActionResult AboutUs1()
        {

            return View();
        }
        [HttpGet]
        public ActionResult OurWork1()
        {

            return View();
        }
        [HttpGet]
        public ActionResult ContactUs1()
        {

            return View();
        }
        [HttpGet]
        public ActionResult Login()
        {
           
           
           
            return View();
        }
        [HttpPost]
        public ActionResult LoginValidate(string name,string Password)
        {
           ViewBag.countone=count;

            try
            {
              // The repository returns the first customer with this exact name, or null on no
              // match or any error. The password check is done here with an ordinal,
              // case-sensitive ==.
              Customer obj = rep.LoginValidaterepo(name,Password);
                

                if (obj !=null && obj.Password == Password)
                {
                    
                    ViewBag.CustId = obj.Id;
                    ViewBag.Login =obj.Id;
                    // The customer object and its Id are both kept in Session for the Customer
                    // controller's actions.
                    Session["user"] = obj;
                    Session["uid"] = obj.Id;
                    return RedirectToAction("Booking", "Customer");


                }
              // Reached when no customer matched or the password differed. The shared failure
              // count grows by one and the browser is sent back to the GET Login action.
              count=count+1;
                ViewBag.CustId = null;
                return RedirectToAction("Login");
            }
            catch
            {
                // Any exception renders the Login view directly instead of redirecting.
                return View("Login");
            }
           
           
           
           
        }
        [HttpPost]
       
        public ActionResult SaveInDB(Usermetadata c)
        {
            try
            {
                Customer customer = new Customer();
                customer.Name = c.Name;
                customer.Email = c.Email;
                customer.Password = c.Password;
                rep.SaveInDBrepo(customer);
                Session["user"] = customer;
                return RedirectToAction("Booking", "Customer");

            }
            catch (Exception e)
            {
                return RedirectToAction("Index");
            }
 
        }

        /// <summary>
        /// The bound Feedback is saved as given. Success and failure both redirect to Index, so the
        /// caller cannot tell them apart.
        /// </summary>
        [HttpPost]
        public ActionResult Feedback(Feedback f)
        {
            try
            {

                rep.Feedbackrepo(f);

               




                return RedirectToAction("Index");
            }
            catch (Exception e)
            {
                return RedirectToAction("Index");
            }



        }

        public ActionResult abc()
        {
            RecordsEntities entity = new RecordsEntities();
            // Deferred query of distinct hotel Type values. It runs when the view enumerates the
            // model, while this context is still referenced.
            var L = entity.Hotels.Select(x => x.Type).Distinct();
            return View("abc",L);
        }
        public ActionResult fancy()
        {
            return View();
        }
        
    }
}
