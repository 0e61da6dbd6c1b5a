/*
 * Serves the admin area of the site: logging in, and adding, listing, editing and deleting hotels,
 * customers, packages, categories, locations and room types. The constructor receives an
 * IAdminRepository from the Ninject kernel, and most actions pass form data straight to it.
 * LoginValidate stores the admin's username in Session["uname"]. Most other actions check that key
 * first and redirect to index when it is missing, and LogOut clears the session. Add also writes
 * uploaded images under ~/Filesone, named after the highest hotel id.
 */
using Conference.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Conference.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Repository injected through the constructor; the session-checked save, list, edit and
        /// delete actions all go through it.
        /// </summary>
        private IAdminRepository repo;
        
        public AdminController(IAdminRepository obj){
            this.repo = obj;
        }
        // GET: Admin
        public ActionResult index()
        {
            return View();
        }

        /// <summary>
        /// Returns JSON true when looking up the username among the admins throws, which First does
        /// when no admin has that name, and false when a match is found. AllowGet lets the answer
        /// be fetched with a GET request.
        /// </summary>
        public JsonResult CheckUserName()
        {
            // Request["UserName"] is searched in the query string, form, cookies and server
            // variables, so either a GET or a POST value is read.
            string userName = Request["UserName"];
            bool isValid = true;
            try
            {
                RecordsEntities db = new RecordsEntities();
                Admin admin = db.Admins.First(x => x.Username.Equals(userName));
            }
            catch(Exception ex)
            {
                isValid = true;
                return Json(isValid, JsonRequestBehavior.AllowGet);
            }
            isValid = false;
            return Json(isValid, JsonRequestBehavior.AllowGet);
        }

        public ActionResult forms()
        {
            // The forms, formcustomer, AddCategory, AddPackage, AddLocation and AddTypeOfRoom
            // actions only show an empty form, and only to a logged-in admin.
            if (Session["uname"] != null)
            {
                return View();               
            }
            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult formcustomer()
        {
            if (Session["uname"] != null)
            {
                return View();
            }
            else
                return RedirectToAction("index", "Admin");
        }
        /// <summary>
        /// Saves a hotel through the repository, then stores the request's uploaded images using
        /// the highest hotel id as the base of each file name.
        /// </summary>
        public ActionResult Add(string HotelName, string Location, DateTime StartingAvailableDate, DateTime EndingAvailableDate, string Type, string Wifi, string AirportShuttle, string CityTour, string isAvailable, int Capacity, int Budget, string Description)
        {
            if (Session["uname"] != null)
            {
            try
            {
                RecordsEntities db = new RecordsEntities();
                repo.SaveInDb(HotelName, Location, StartingAvailableDate, EndingAvailableDate, Type, Wifi, AirportShuttle, CityTour, isAvailable, Capacity, Budget, Description);
                // The largest Id in Hotels is taken as the id of the hotel just saved and becomes
                // the prefix of every saved file name.
                int maxId = db.Hotels.Max(x => x.Id);
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    var file = Request.Files[i];
                    // The extension is the text after the last dot; a file name without a dot
                    // yields the whole name as the extension.
                    string[] name = file.FileName.Split('.');
                    string extension = name[name.Length - 1];
                    // The MIME type is looked up from a name built from the id and the extension
                    // alone, and files whose type does not start with image/ are skipped.
                    if (!MimeMapping.GetMimeMapping(maxId + "." + extension).StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    // With maxId 12, file 0 named a.jpg is saved as 12.jpg and file 2 named b.png
                    // as 12_2.png; a skipped file still uses up its index.
                    if (i == 0)
                    {
                        file.SaveAs(Server.MapPath("~/Filesone/" + maxId + "." + extension));
                    }
                    else
                    {

                        file.SaveAs(Server.MapPath("~/Filesone/" + maxId + "_" + i + "." + extension));

                    }
                }
                ViewBag.hoteladded = true;
                return RedirectToAction("loggedin", "Admin");
            }
            catch(Exception ex)
            {
                // Any failure while saving the hotel or its files ends the action with a null
                // result.
                return null;
            }
        }
            else
                return RedirectToAction("index", "Admin");
        }
        /// <summary>
        /// Looks up the admin by username and, when the password string matches exactly, records
        /// the username in Session["uname"] and goes to loggedin; a mismatch redirects back to
        /// index.
        /// </summary>
        public ActionResult LoginValidate(Admin a)
        {
           RecordsEntities db = new RecordsEntities();
            try
            {
                 Admin ad = db.Admins.First(x => x.Username.Equals(a.Username));
                 if (ad != null && ad.Password == a.Password)
                {
                    Session["uname"] = ad.Username;                   
                    return RedirectToAction("loggedin", "Admin");
                }
                else
                    return RedirectToAction("index");
            }
            catch
            {
                // Reached when First finds no admin with that username or the query fails; renders
                // the Index view with Home as its master name.
                return View("Index", "Home");
            }   
        }
        /// <summary>
        /// Here the session check sits inside the try, so an exception from AddCustomer also sends
        /// the user to index.
        /// </summary>
        public ActionResult SaveInDB(Customer c)
        {
            try
            {          
            if (Session["uname"] != null)
            {
                repo.AddCustomer(c);
                
                return RedirectToAction("loggedin", "Admin");
            }
            else
                return RedirectToAction("index", "Admin");
        }
            catch(Exception ex)
            {
                return RedirectToAction("index", "Admin");
            }
        }
        /// <summary>
        /// After the hotel with this id is deleted, the user returns to the hotel list so the
        /// removal is visible.
        /// </summary>
        public ActionResult Del(int id)
        {
            if (Session["uname"] != null)
            {
                repo.Delete(id);
                return RedirectToAction("edithotelform");
            }
            
            else
                return RedirectToAction("index", "Admin");
        }   
        public ActionResult DelPackage(int id)
        {
            if (Session["uname"] != null)
            {
                repo.DeletePackage(id);
                return RedirectToAction("editPackageform");
            }

            else
                return RedirectToAction("index", "Admin");
        }

        public ActionResult AddCategory()
        {
            if (Session["uname"] != null)
            {
                return View();
            }

            else
                return RedirectToAction("index", "Admin");
        }

        /// <summary>
        /// Category, location and package adds follow one pattern: save through the repository,
        /// then return to loggedin.
        /// </summary>
        public ActionResult AddCat(Category c)
        {
            if (Session["uname"] != null)
            {
                repo.SaveInDbCat(c);
            return RedirectToAction("loggedin", "Admin");
       }

       else
            return RedirectToAction("index", "Admin");
        }
        /// <summary>
        /// AddT and AddType both accept a TypesOfRoom but call different repository methods,
        /// SaveInDbRoom and SaveInDbType.
        /// </summary>
        public ActionResult AddT(TypesOfRoom room)
        {
            if (Session["uname"] != null)
            {
                repo.SaveInDbRoom(room);
                return RedirectToAction("loggedin", "Admin");
            }

            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult deletecustomer(int id)
        {
            if (Session["uname"] != null)
            {
                repo.deletecustomerrepo(id);
                return RedirectToAction("editcustomerform");
            }

            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult edithotelform()
        {
            if (Session["uname"] != null)
            {
                List<Hotel> hotel = repo.edithotelformrepo();
                return View(hotel);
            }

            else
                return RedirectToAction("index", "Admin");
        }

        public ActionResult editcustomerform()
        {
            if (Session["uname"] != null)
            {
                List<Customer> customer = repo.editcustomerformrepo();
                return View(customer);
            }

            else
                return RedirectToAction("index", "Admin");
        }
        /// <summary>
        /// Loads one customer by id to fill the edit form; editcust posts the changed customer back
        /// and returns to the customer list.
        /// </summary>
        public ActionResult editcustomerdetails(int id)
        {
            if (Session["uname"] != null)
            {
                Customer customer = repo.editcustomerdetailsrepo(id);
                return View(customer);
            }

            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult editcust(Customer c)
        {
            if (Session["uname"] != null) {
                
                    repo.editcustrepo(c);
                    return RedirectToAction("editcustomerform");
                
            }
            else
                return RedirectToAction("index", "Admin");
        }


        /// <summary>
        /// Same load-then-post pair for hotels: this fills the form, and edithotel saves it and
        /// returns to edithotelform.
        /// </summary>
        public ActionResult edithoteldetails(int id)
        {
            if (Session["uname"] != null) {
            Hotel hotel = repo.edithoteldetailsrepo(id);
            return View(hotel);
        }
            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult edithotel(Hotel hotel)
        {
            if (Session["uname"] != null)
            {
                repo.edithotelrepo(hotel);
                return RedirectToAction("edithotelform");
            }
            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult AddPackage()
        {
            if (Session["uname"] != null)
            {
                return View();
            }

            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult addPack(Deal d)
        {
            if (Session["uname"] != null)
            {
                repo.SaveInDbPackage(d);
                return RedirectToAction("loggedin", "Admin");
            }
            else
                return RedirectToAction("index", "Admin");
        }
      
        public ActionResult editPackageform()
        {
            if (Session["uname"] != null)
            {
                 List <Deal> deal = repo.editPackageform();
                return View (deal);
            }

            else
                return RedirectToAction("index", "Admin");
        }
        /// <summary>
        /// Package edit form; editPackage saves the posted Deal and returns to editPackageform.
        /// </summary>
        public ActionResult editPackagedetails(int id)
        {
            if (Session["uname"] != null)
            {
                Deal deal = repo.editPackagedetailsrepo(id);
                return View(deal);
            }
            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult editPackage(Deal deal)
        {
            if (Session["uname"] != null)
            {
                repo.editPackagerepo(deal);
                return RedirectToAction("editPackageform");
            }
            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult AddLocation()
        {
            if (Session["uname"] != null)
            {
                return View();
            }

            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult AddTypeOfRoom()
        {
            if (Session["uname"] != null)
            {
                return View();
            }

            else
                return RedirectToAction("index", "Admin");
        }

        public ActionResult AddLoc(Location loc)
        {
            if (Session["uname"] != null)
            {
                repo.SaveInDbLoc(loc);
                return RedirectToAction("loggedin", "Admin");
            }

            else
                return RedirectToAction("index", "Admin");
        }
        public ActionResult AddType(TypesOfRoom type)
        {
            if (Session["uname"] != null)
            {
                repo.SaveInDbType(type);
                return RedirectToAction("loggedin", "Admin");
            }
            else
                return RedirectToAction("index", "Admin");
        }
        /// <summary>
        /// Landing page after login and after each successful add action.
        /// </summary>
        public ActionResult loggedin()
        {
            if (Session["uname"] != null)
            {
                return View();
            }
            else
            {
                 return RedirectToAction("index", "Admin");
            }

        }
        /// <summary>
        /// Abandons the session, dropping Session["uname"], and renders the index view directly
        /// instead of redirecting.
        /// </summary>
        public ActionResult LogOut()
        {
            Session.Abandon();
            return View("index");
        }
    }
}
