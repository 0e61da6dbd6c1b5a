/*
 * Customer-side data work: searching hotels, loading a hotel, deal, abstract or profile, recording
 * hotel and package bookings, and deleting bookings. Each method opens its own RecordsEntities
 * context. Lookups by id use First, so a missing id throws InvalidOperationException;
 * bookPackagerepo is the exception, using FirstOrDefault and returning null. The booking methods
 * fill CustomerId, RoomId and PackageId, the columns the admin delete methods search on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Conference.Models
{
    public class CustomerRepository : ICustomerRepository
    {
        /// <summary>
        /// All conditions are ANDed into one query. Capacity is an inclusive minimum, Budget must
        /// be strictly below the given value, and the hotel's window must cover the whole requested
        /// range. Each text filter is skipped when null or empty and is otherwise an exact match.
        /// Example: a hotel available from day 1 to day 10 with Budget 1000 matches a request for
        /// day 3 to day 7 with budget 1001. It does not match with budget 1000, or with a request
        /// for day 3 to day 12.
        /// </summary>
        public List<Hotel> SearchForBookingrepo(string Location, int Capacity, int Budget, DateTime StartingAvailableDate, DateTime EndingAvailableDate, string Type, string Wifi, string AirportShuttle, string CityTour)
        {
            RecordsEntities context = new RecordsEntities();

            List<Hotel> h = context.Hotels.Where(x => x.Capacity>= Capacity).Where(x => x.Budget<Budget).Where(y=>y.StartingAvailableDate<=StartingAvailableDate).Where(y => y.EndingAvailableDate >= EndingAvailableDate)
                .Where(x => string.IsNullOrEmpty(Location) || x.Location == Location).Where(x => string.IsNullOrEmpty(Type) || x.Type == Type).Where(x => string.IsNullOrEmpty(Wifi) || x.Wifi == Wifi)
                .Where(x => string.IsNullOrEmpty(AirportShuttle) || x.AirportShuttle == AirportShuttle).Where(x => string.IsNullOrEmpty(CityTour) || x.CityTour == CityTour).ToList();

            return h;
        }
        public Hotel bookhotelrepo(int id,DateTime sdate,DateTime edate)
        {
            RecordsEntities context = new RecordsEntities();
           
            // Throws InvalidOperationException when no hotel has the id.
            Hotel h = context.Hotels.First(it => it.Id ==id );

            return h;
        }
        /// <summary>
        /// Queries the Hotels set, not Deals, and returns null when no hotel has the id.
        /// </summary>
        public Hotel bookPackagerepo(int id, DateTime sdate, DateTime edate)
        {
            RecordsEntities context = new RecordsEntities();

            Hotel h = context.Hotels.FirstOrDefault(it => it.Id==id );

            return h;
        }
        public List<Customer> GetAllUsers()
        {
            RecordsEntities context = new RecordsEntities();

            List<Customer> obj = context.Customers.ToList();
            return obj;
        }

        /// <summary>
        /// rid is a hotel Id. The hotel is loaded first, so an unknown rid throws before any
        /// booking is added. The hotel is then marked Modified and saved as loaded. The booking is
        /// added with a second SaveChanges, so the two writes run in separate transactions.
        /// </summary>
        public void SaveBookingrepo(int cid, int rid, DateTime start, DateTime end)
        {
            Booking booking = new Booking();
            try { 
            RecordsEntities context = new RecordsEntities();
            
            booking.CustomerId = cid;
            booking.RoomId = rid;
            booking.CheckIn = start;
            booking.CheckOut = end;
            Hotel h = context.Hotels.First(it => it.Id == booking.RoomId);
           
            context.Entry(h).State = System.Data.Entity.EntityState.Modified;
            context.SaveChanges();
            context.Bookings.Add(booking);
            context.SaveChanges(); }
            catch(Exception e)
            { throw; }
        }
        /// <summary>
        /// Unlike SaveBookingrepo, no hotel lookup is made; cid, pid and rid are stored as given,
        /// and save errors are rethrown.
        /// </summary>
        public void SavePackageBookingrepo(int cid, int pid,int rid,  DateTime start,DateTime end)
        {
            Booking booking = new Booking();
            try
            {
                RecordsEntities context = new RecordsEntities();

                booking.CustomerId = cid;
                booking.RoomId = rid;
                booking.PackageId = pid;
                booking.CheckIn = start;
                booking.CheckOut = end;
                context.Bookings.Add(booking);
                context.SaveChanges();
            }
            catch (Exception e)
            {
                throw;
            }
        }
        public Abstract editAbstractsrepo(int id)
        {
            RecordsEntities context = new RecordsEntities();

            Abstract a = context.Abstracts.First(it => it.Id == id);
            return a;
        }
        /// <summary>
        /// Removes only the abstract row; First throws when the id is unknown.
        /// </summary>
        public void deleteAbstractrepo(int id)
        {
            RecordsEntities context = new RecordsEntities();
            Abstract a = context.Abstracts.First(x => x.Id == id);
            context.Abstracts.Remove(a);

           


            context.SaveChanges();
        }
 /// <summary>
 /// Category is stored as plain text on the abstract, not as a reference to a Category row.
 /// </summary>
 public void SaveAbstractrepo(string Title, string Category, string AbstractDesc)
        {
            Abstract a = new Abstract();

            a.AbstractDesc = AbstractDesc;
            a.Title = Title;
            a.Category = Category;
            try { 
            RecordsEntities context = new RecordsEntities();
            context.Abstracts.Add(a);
            context.SaveChanges(); }
            catch(Exception e)
            { throw; }

        }

        public Hotel Previewrepo(int id)
        {
            RecordsEntities context = new RecordsEntities();

            Hotel h = context.Hotels.First(x => x.Id == id);

            return h;
            
        }
        public Deal PreviewPackagerepo(int id)
        {
            RecordsEntities context = new RecordsEntities();

            Deal d = context.Deals.First(x => x.Id == id);

            return d;

        }
        public Customer Profilerepo(int id)
        {
            RecordsEntities context = new RecordsEntities();

            Customer c = context.Customers.First(x => x.Id == id);

            return c;

        }
        /// <summary>
        /// Delete and DeleteBook behave identically: each removes one booking by its own Id and
        /// throws when it is absent.
        /// </summary>
        public void Delete(int id)
            {
            RecordsEntities context = new RecordsEntities();
            Booking b = context.Bookings.First(x => x.Id == id);
            context.Bookings.Remove(b);
            context.SaveChanges();
            }
        public void DeleteBook(int id)
            {
            RecordsEntities context = new RecordsEntities();
            Booking b = context.Bookings.First(x => x.Id == id);
            context.Bookings.Remove(b);
            context.SaveChanges();
            }

 }
}
