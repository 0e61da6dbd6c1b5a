/*
 * Row tying a customer to a hotel through RoomId for a check-in to check-out span; PackageId is
 * null when no package is booked.
 */
using System;
using System.Web;

namespace Conference.Models
{
    public class Booking
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public int RoomId { get; set; }
        public Nullable<int> PackageId { get; set; }
        public System.DateTime CheckIn { get; set; }
        public System.DateTime CheckOut { get; set; }
    }
}
