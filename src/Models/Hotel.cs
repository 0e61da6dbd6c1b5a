/*
 * Entity for a bookable hotel. It holds an availability window, a capacity, a budget and features
 * such as Wifi stored as strings, which the search matches exactly, plus the hotel's bookings. The
 * constructor sets Bookings to an empty HashSet so it can be added to without a null check. The
 * virtual collection lets Entity Framework lazy-load it.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Conference.Models
{
    public class Hotel
    {
        public Hotel()
        {
            this.Bookings = new HashSet<Booking>();
        }
    
        public int Id { get; set; }
        public string HotelName { get; set; }
        public string Location { get; set; }
        public System.DateTime StartingAvailableDate { get; set; }
        public System.DateTime EndingAvailableDate { get; set; }
        public string Type { get; set; }
        public string isAvailable { get; set; }
        public string Wifi { get; set; }
        public string AirportShuttle { get; set; }
        public string CityTour { get; set; }
        public int Capacity { get; set; }
        public int Budget { get; set; }
        public string Description { get; set; }
    
        public virtual ICollection<Booking> Bookings { get; set; }
    }
}
