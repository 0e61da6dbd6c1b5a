/*
 * Serves the logged-in customer's side of the conference site: searching and previewing hotels,
 * booking a hotel or a package with uploaded files, and managing the profile, bookings and
 * abstracts. Every action except Log, Logout and Searched first checks Session["user"] and
 * redirects to Home/Index when it is null. Session["user"] is read as a Customer, and its Id
 * decides whose profile is shown or edited and whose bookings may be deleted. Most data work goes
 * through the injected repository, but several actions also open their own RecordsEntities context
 * for direct queries.
 */
using Conference.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Conference.Controllers
{
	public class CustomerController : Controller
	{
		/// <summary>
		/// Set once by the constructor; every repository-backed action below goes through this
		/// instance.
		/// </summary>
		private ICustomerRepository repo;
		public CustomerController(ICustomerRepository obj)
		{
			this.repo = obj;
		}

		public ActionResult Log()
		{
			return View();
		}
		public ActionResult Logout()
		{
			// Abandoning the session drops the "user" entry, so later calls to the guarded actions
			// redirect to the home page.
			Session.Abandon();
			return RedirectToAction("Index", "Home");
		}

		//------------booking page---------
		public ActionResult Booking()
		{
			if (Session["user"] != null)
			{
				RecordsEntities dcontext = new RecordsEntities();
				// Each hotel location appears once in the list, which reaches the view through
				// ViewBag.loc.
				List<string> locations = dcontext.Hotels.Select(x => x.Location).Distinct().ToList();
				ViewBag.loc = locations;
				return View();
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}


		}

		//---------SearchHotelfoorBooking of Booking page--------
		public ActionResult SearchForBooking(string Location, int Capacity, int Budget, DateTime StartingAvailableDate, DateTime EndingAvailableDate, string Type, string Wifi, string AirportShuttle, string CityTour)
		{
			if (Session["user"] != null)
			{

				List<Hotel> model = repo.SearchForBookingrepo(Location, Capacity, Budget, StartingAvailableDate, EndingAvailableDate, Type, Wifi, AirportShuttle, CityTour);

				// The requested date range is kept next to the result list so the view can pass it
				// on to the preview and booking actions.
				ViewBag.startingcustdate = StartingAvailableDate;
				ViewBag.endingcustdate = EndingAvailableDate;
				return View("SearchForBooking", model);
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//-------bookhotel action------
		public ActionResult bookhotel(int id, DateTime sdate, DateTime edate)
		{
			if (Session["user"] != null)
			{
				ViewBag.Id = id;
				Hotel hotel = repo.bookhotelrepo(id, sdate, edate);

				ViewBag.Name = hotel.HotelName;
				ViewBag.start = sdate;
				ViewBag.end = edate;
				return View();
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}


		}

		//-------bookpackage action-----
		public ActionResult bookPackage(string hname, int pid, DateTime sdate, DateTime edate)
		{
			if (Session["user"] != null)
			{
				// Stays 0 when no hotel has the name hname; if several hotels share the name, the
				// Id of the last one enumerated is used.
				int id = 0;
				RecordsEntities dcontext = new RecordsEntities();
				IQueryable<Hotel> hoteldetails = dcontext.Hotels.Where(x => x.HotelName.Equals(hname));
				foreach (var i in hoteldetails)
				{
					id = i.Id;

				}
				ViewBag.Id = id;
				// Any return value is ignored; the view gets only the ViewBag values set here.
				repo.bookPackagerepo(id, sdate, edate);
				ViewBag.Name = hname;
				ViewBag.start = sdate;
				ViewBag.end = edate;
				ViewBag.packageId = pid;
				return View();
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		public ActionResult Searched()
		{
			return View();
		}


		//----------SaveBooking action------------
		public ActionResult SaveBooking(int cid, int rid, DateTime start, DateTime end)
		{
			if (Session["user"] != null)
			{
				try
				{
					// Each uploaded file is saved under ~/Filesone with a fresh Guid prefix, so
					// two uploads named "plan.pdf" become different files; Path.GetFileName drops
					// any client-side folder part of the name.
					for (int upload = 0; upload < Request.Files.Count; upload++)
					{
						HttpPostedFileBase file1 = Request.Files[upload];
						file1.SaveAs(Server.MapPath("~/Filesone/" + Guid.NewGuid() + "_" + Path.GetFileName(file1.FileName)));
					}
					ViewBag.Done = "Conference is booked.Thankyou for booking.";

					// Runs only after every file has been saved, so an exception while saving
					// skips the booking record entirely.
					repo.SaveBookingrepo(cid, rid, start, end);

					return View("Booking");
				}
				catch (Exception)
				{
					// Any exception ends up here; MVC treats a null result as an empty response.
					return null;
				}
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//---------SaveBookingPackage action------------
		public ActionResult SavePackageBooking(int cid, int pid, int rid, DateTime start, DateTime end)
		{
			if (Session["user"] != null)
			{
				try
				{
					for (int upload = 0; upload < Request.Files.Count; upload++)
					{
						HttpPostedFileBase file1 = Request.Files[upload];
						// Same upload handling as SaveBooking, followed by a package booking that
						// also carries the package id.
						file1.SaveAs(Server.MapPath("~/Filesone/" + Guid.NewGuid() + "_" + Path.GetFileName(file1.FileName)));
					}
					ViewBag.Done = "Conference is booked.Thankyou for booking.";

					repo.SavePackageBookingrepo(cid, pid, rid, start, end);

					return View("Booking");
				}
				catch (Exception)
				{
					return null;
				}
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//-----------preview action For hotel booking------------
		public ActionResult Preview(int id, DateTime sdate, DateTime edate)
		{
			if (Session["user"] != null)
			{
				Hotel hotel = repo.Previewrepo(id);
				ViewBag.scustdate = sdate;
				ViewBag.ecustdate = edate;
				return View("Preview", hotel);
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//-----------preview action For Package booking------------
		public ActionResult PreviewPackage(int id, DateTime sdate, DateTime edate)
		{
			if (Session["user"] != null)
			{
				// The package entity becomes the view model, and the dates travel in ViewBag just
				// as in Preview.
				Deal package = repo.PreviewPackagerepo(id);
				ViewBag.scustdate = sdate;
				ViewBag.ecustdate = edate;
				return View("PreviewPackage", package);
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//-----------Profile Page------------
		public ActionResult Profile()
		{
			if (Session["user"] != null)
			{
				// The session copy supplies only the Id; the customer is reloaded through the
				// repository, so the page shows stored values.
				Customer c = (Conference.Models.Customer)HttpContext.Session["user"];
				Customer cust = repo.Profilerepo(c.Id);

				RecordsEntities dcontext = new RecordsEntities();
				List<Booking> bookings = dcontext.Bookings.Where(x => x.CustomerId == c.Id).ToList();
				ViewBag.custId = cust.Id;
				ViewBag.custName = cust.Name;
				ViewBag.custemail = cust.Email;
				ViewBag.custpass = cust.Password;
				return View("Profile", bookings);
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//-----------Del Booking action------------
		public ActionResult Del(int id)
		{
			if (Session["user"] != null)
			{
				Customer c = (Conference.Models.Customer)HttpContext.Session["user"];
				// The booking is deleted only if it belongs to the session customer; otherwise
				// nothing happens, and both cases redirect to Profile.
				if (new RecordsEntities().Bookings.Any(x => x.Id == id && x.CustomerId == c.Id))
					repo.Delete(id);
				return RedirectToAction("Profile");
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//-----------DeleteBooking action------------
		public ActionResult DeleteBooking(int id)
		{
			if (Session["user"] != null)
			{
				Customer c = (Conference.Models.Customer)HttpContext.Session["user"];
				// Same ownership check as Del, but removal goes through DeleteBook instead of
				// Delete.
				if (new RecordsEntities().Bookings.Any(x => x.Id == id && x.CustomerId == c.Id))
					repo.DeleteBook(id);
				return RedirectToAction("Profile");
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//-----------Abstracts action------------
		public ActionResult Abstracts()
		{
			if (Session["user"] != null)
			{
				return View();
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}


		}

		//----------Save Abstract--------
		public ActionResult SaveAbstract(string Title, string Category, string AbstractDesc)
		{
			if (Session["user"] != null)
			{
				Abstract abs = new Abstract();
				Customer cust = (Conference.Models.Customer)HttpContext.Session["user"];
				try
				{
					if (Request.Files.Count > 0)
					{
						for (int upload = 0; upload < Request.Files.Count; upload++)
						{
							HttpPostedFileBase file1 = Request.Files[upload];
							// For customer 7 and upload "a.pdf", fileName is "<guid>_a.pdf", the
							// file on disk is "7<guid>_a.pdf.pdf", and the repository stores
							// "7<guid>_a.pdf".
							string fileName = Guid.NewGuid() + "_" + Path.GetFileName(file1.FileName);
							file1.SaveAs(Server.MapPath("~/Abstracts/" + cust.Id + fileName + Path.GetExtension(fileName)));
							// The abs fields set here are not passed on; the repository receives
							// Title, Category and the combined name directly, once per uploaded
							// file.
							abs.AbstractDesc = "file";
							abs.Title = Title;
							abs.Category = Category;

							string customerIdandfile = cust.Id + fileName;

							repo.SaveAbstractrepo(Title, Category, customerIdandfile);
						}
						ViewBag.abstarctDone = "You abstract is saved.Thankyou for booking.";
						return RedirectToAction("Abstracts", "Customer");

					}
					else
					{
						ViewBag.abstarctDone = "You abstract is saved.Thankyou for booking.";
						// With no files, the typed abstract text is saved as the description.
						abs.AbstractDesc = AbstractDesc;
						abs.Title = Title;
						abs.Category = Category;
						repo.SaveAbstractrepo(abs.Title, abs.Category, abs.AbstractDesc);
						return RedirectToAction("Abstracts", "Customer");
					}

				}
				catch (Exception)
				{
					return null;
				}

			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//-----------delete abstract action------------
		public ActionResult deleteAbstract(int id)
		{
			if (Session["user"] != null)
			{
				repo.deleteAbstractrepo(id);
				return RedirectToAction("Abstracts");
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		//-----------EditCustomerProfile action------------
		public ActionResult EditCustomerProfile(Customer c)
		{
			if (Session["user"] != null)
			{
				RecordsEntities dcontext = new RecordsEntities();
				// The Id is taken from the session rather than the posted form, so the update
				// always targets the logged-in customer's row.
				c.Id = ((Conference.Models.Customer)HttpContext.Session["user"]).Id;
				// Marking the entity Modified writes all of its mapped columns from the posted
				// values, not just the fields the form changed.
				dcontext.Entry(c).State = System.Data.Entity.EntityState.Modified;
				try
				{
					dcontext.SaveChanges();
				}
				catch (System.Data.Entity.Validation.DbEntityValidationException e)
				{
					Exception error = e;
					// Each validation failure wraps the previous exception as an
					// InvalidOperationException with the message "Entity:error", so the last
					// failure is outermost and the original exception is innermost.
					foreach (var eve in e.EntityValidationErrors)
					{

						foreach (var ve in eve.ValidationErrors)
						{
							var message = string.Format("{0}:{1}", eve.Entry.Entity.ToString(), ve.ErrorMessage);
							error = new InvalidOperationException(message, error);
						}
					}
					throw error;
				}
				return RedirectToAction("Profile");
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}

		}

		/// <summary>
		/// Runs the same search as SearchForBooking and also gives the view every deal through
		/// ViewBag.listofdeals.
		/// </summary>
		public ActionResult abvc(string Location, int Capacity, int Budget, DateTime StartingAvailableDate, DateTime EndingAvailableDate
			, string Type, string Wifi, string AirportShuttle, string CityTour)
		{
			if (Session["user"] != null)
			{

				RecordsEntities dcontext = new RecordsEntities();
				List<Hotel> model = repo.SearchForBookingrepo(Location, Capacity, Budget, StartingAvailableDate, EndingAvailableDate, Type, Wifi, AirportShuttle, CityTour);

				ViewBag.startingcustdate = StartingAvailableDate;
				ViewBag.endingcustdate = EndingAvailableDate;
				ViewBag.listofdeals = dcontext.Deals.ToList();
				return View("abvc", model);
			}
			else
			{
				return RedirectToAction("Index", "Home");
			}
		}
	}
}
