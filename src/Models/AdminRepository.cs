/*
 * Writes and reads hotels, deals, categories, locations, room types and customers for the admin
 * side through Entity Framework. Each method creates its own RecordsEntities context and, for
 * writes, ends with one SaveChanges. No state is shared between calls, so an entity returned by
 * one method is detached when passed into another. The delete methods also remove bookings that
 * refer to the deleted row in the same SaveChanges. Edits mark a detached entity Modified, which
 * updates every mapped column from the object passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.Entity;
namespace Conference.Models

{
    public class AdminRepository : IAdminRepository
    {
        /// <summary>
        /// Builds a Hotel from separate values and inserts it. Exceptions from SaveChanges are
        /// rethrown with `throw;`, which keeps the original stack trace.
        /// </summary>
        public void SaveInDb(string HotelName, string Location, DateTime StartingAvailableDate, DateTime EndingAvailableDate, string Type, string Wifi, string AirportShuttle, string CityTour, string isAvailable, int Capacity, int Budget, string Description)
        {
            Hotel h = new Hotel();

            try { 

            RecordsEntities context = new RecordsEntities();
            h.HotelName = HotelName;
            h.Location = Location;
            h.StartingAvailableDate = StartingAvailableDate;
            h.EndingAvailableDate = EndingAvailableDate;
            h.Type = Type;
            h.Wifi = Wifi;
            h.AirportShuttle = AirportShuttle;
            h.CityTour = CityTour;
            h.Capacity = Capacity;
            h.Budget = Budget;
            h.isAvailable = isAvailable;
                h.Description = Description;
            context.Hotels.Add(h);
            context.SaveChanges(); 
            }
            catch(Exception e)
            { throw; }
        }
        public void SaveInDbPackage(Deal d)
        {
            RecordsEntities context = new RecordsEntities();
            
            context.Deals.Add(d);
            context.SaveChanges();
        }
        public void SaveInDbCat(Category c)
        {
            RecordsEntities context = new RecordsEntities();
            context.Categories.Add(c);
            context.SaveChanges();
        }
        public void SaveInDbLoc(Location loc)
        {
            RecordsEntities context = new RecordsEntities();
            context.Locations.Add(loc);
            context.SaveChanges();
        }
        /// <summary>
        /// SaveInDbType and SaveInDbRoom do the same thing: both add to the TypesOfRooms set.
        /// </summary>
        public void SaveInDbType(TypesOfRoom type)
        {
            RecordsEntities context = new RecordsEntities();
            context.TypesOfRooms.Add(type);
            context.SaveChanges();
        }
        public void SaveInDbRoom(TypesOfRoom room)
        {
            RecordsEntities context = new RecordsEntities();
            context.TypesOfRooms.Add(room);
            context.SaveChanges();
        }
        /// <summary>
        /// Inserts the customer exactly as given; any save error is rethrown to the caller.
        /// </summary>
        public void AddCustomer(Customer c)
        {
            RecordsEntities context = new RecordsEntities();
            try
            {
                context.Customers.Add(c);
                context.SaveChanges();
            }
            catch (Exception e)
            { throw; }
        }

       
        /// <summary>
        /// First throws InvalidOperationException when no hotel has this id, before anything is
        /// removed. Bookings are matched on RoomId, the column that SaveBookingrepo fills with the
        /// hotel Id. Example: deleting hotel 5 with bookings 10 and 11 sends three deletes in one
        /// SaveChanges, which Entity Framework wraps in a single transaction.
        /// </summary>
        public void Delete(int id)
        {
            RecordsEntities context = new RecordsEntities();
            Hotel h = context.Hotels.First(x=>x.Id==id);
          context.Hotels.Remove(h);

          List<Booking> book = context.Bookings.Where(x => x.RoomId == id).ToList();
          if (book != null)
          {
              foreach (Booking b in book)
              {
                context.Bookings.Remove(b);
              }

          }
          context.SaveChanges();

        }
        /// <summary>
        /// Same pattern as Delete: removes the deal and every booking whose PackageId equals the
        /// id, in one SaveChanges.
        /// </summary>
        public void DeletePackage(int id)
        {
            RecordsEntities context = new RecordsEntities();
            Deal d = context.Deals.First(x => x.Id == id);
            context.Deals.Remove(d);

            List<Booking> book = context.Bookings.Where(x => x.PackageId == id).ToList();
            if (book != null)
            {
                foreach (Booking b in book)
                {
                    context.Bookings.Remove(b);
                }

            }
            context.SaveChanges();

        }
        /// <summary>
        /// Removes the customer and every booking whose CustomerId equals the id, in one
        /// SaveChanges; a missing id throws from First.
        /// </summary>
        public void deletecustomerrepo(int id)
        {
            RecordsEntities context = new RecordsEntities();
            Customer c = context.Customers.First(x => x.Id == id);
            context.Customers.Remove(c);

            List<Booking> book = context.Bookings.Where(x => x.CustomerId == id).ToList();
            if (book != null)
            {
                foreach (Booking b in book)
                {
                    context.Bookings.Remove(b);
                }

            }

            context.SaveChanges();
        }
        /// <summary>
        /// ToList runs the query now, so the returned list stays usable after the method returns.
        /// </summary>
        public  List<Hotel> edithotelformrepo()
        {
            RecordsEntities context = new RecordsEntities();

            List<Hotel> hotelist = context.Hotels.ToList();
            return hotelist;
        }
        public List<Deal> editPackageform()
        {
            RecordsEntities context = new RecordsEntities();

            List<Deal> deals = context.Deals.ToList();
            return deals;
        }
        public List<Customer> editcustomerformrepo()
        {
            RecordsEntities context = new RecordsEntities();

            List<Customer> customers = context.Customers.ToList();
            return customers;
        }
        /// <summary>
        /// Throws InvalidOperationException from First when no customer has the id.
        /// </summary>
        public Customer editcustomerdetailsrepo(int id)
        {
            RecordsEntities context = new RecordsEntities();

            Customer c = context.Customers.First(it => it.Id == id);
            return c;
        }
        /// <summary>
        /// Attaches the passed customer to a fresh context and marks it Modified, so Entity
        /// Framework updates every column of the row with c.Id. A property left null or default on
        /// c is written that way.
        /// </summary>
        public void editcustrepo(Customer c)
        {
            RecordsEntities context = new RecordsEntities();
            context.Entry(c).State = EntityState.Modified;
            context.SaveChanges();
        }
        public Hotel edithoteldetailsrepo(int id)
        {
            RecordsEntities context = new RecordsEntities();

            Hotel h = context.Hotels.First(it => it.Id == id);
            return h;
        }
        public Deal editPackagedetailsrepo(int id)
        {
            RecordsEntities context = new RecordsEntities();
            
            Deal d = context.Deals.First(it => it.Id == id);
            return d;
        }
        /// <summary>
        /// Same full-row update for a deal, keyed by deal.Id.
        /// </summary>
        public void editPackagerepo(Deal deal)
        {
            RecordsEntities context = new RecordsEntities();
            context.Entry(deal).State = EntityState.Modified;
            context.SaveChanges();
        }
        /// <summary>
        /// Same full-row update for a hotel, keyed by hotel.Id. Any Bookings on the object are not
        /// marked Modified by this call.
        /// </summary>
        public void edithotelrepo(Hotel hotel)
        {
            RecordsEntities context = new RecordsEntities();
            context.Entry(hotel).State = EntityState.Modified;
            context.SaveChanges();
        }

}
}
