/*
 * Declares the data operations that customer pages use: searching and booking hotels and packages
 * over a date range, managing submitted abstracts, and reading previews, profiles and the user
 * list.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Conference.Models
{
    public interface ICustomerRepository
    {
        /// <summary>
        /// Each search filter is a separate parameter, and the amenity options come in as strings,
        /// not booleans.
        /// </summary>
        List<Hotel> SearchForBookingrepo(string Location, int Capacity, int Budget, DateTime StartingAvailableDate, DateTime EndingAvailableDate, string Type, string Wifi, string AirportShuttle, string CityTour);
        void SavePackageBookingrepo(int cid, int pid, int rid, DateTime start, DateTime end);
        /// <summary>
        /// Returns a Hotel for an id and a date range, the same shape as bookPackagerepo.
        /// </summary>
        Hotel bookhotelrepo(int id, DateTime sdate, DateTime edate);
        void SaveBookingrepo(int cid, int rid, DateTime start, DateTime end);
        void DeleteBook(int id);
        void SaveAbstractrepo(string Title, string Category, string AbstractDesc);
        Abstract editAbstractsrepo(int id);
        void deleteAbstractrepo(int id);
        Hotel Previewrepo(int id);
        List<Customer> GetAllUsers();
        Customer Profilerepo(int id);
        Deal PreviewPackagerepo(int id);
        Hotel bookPackagerepo(int id, DateTime sdate, DateTime edate);

        /// <summary>
        /// Removes a booking, as DeleteBook does.
        /// </summary>
        void Delete(int id);
    }
   
}
