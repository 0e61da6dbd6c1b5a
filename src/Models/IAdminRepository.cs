/*
 * Contract for admin data operations, implemented by AdminRepository. The list methods return
 * fully loaded lists, and single lookups, edits and deletes are keyed by id. In the
 * implementation, the delete methods also remove bookings that refer to the deleted row.
 * SaveInDbRoom and SaveInDbType both take a TypesOfRoom.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Conference.Models
{
   public interface IAdminRepository
   {
       void SaveInDb(string HotelName, string Location, DateTime StartingAvailableDate, DateTime EndingAvailableDate, string Type, string Wifi, string AirportShuttle, string CityTour, string isAvailable, int Capacity, int Budget, string Description);
       void SaveInDbPackage(Deal d);
       void SaveInDbRoom(TypesOfRoom room);
       void AddCustomer(Customer c);

       void Delete(int id);
        List<Deal> editPackageform();
        Deal editPackagedetailsrepo(int id);
        void editPackagerepo(Deal deal);
        void DeletePackage(int id);

        void SaveInDbCat(Category c);
        void SaveInDbLoc(Location loc);
        void SaveInDbType(TypesOfRoom type);
        void deletecustomerrepo(int id);
        List<Hotel> edithotelformrepo();
        List<Customer> editcustomerformrepo();
        Customer editcustomerdetailsrepo(int id);
        void editcustrepo(Customer c);
        Hotel edithoteldetailsrepo(int id);
        void edithotelrepo(Hotel hotel);
    }
}
