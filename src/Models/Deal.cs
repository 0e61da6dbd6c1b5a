/*
 * Row for a package deal; HotelName ties it to a hotel by name, not by Id.
 */
using System.Web;

namespace Conference.Models
{
    public class Deal
    {
        public int Id { get; set; }
        public string PackageName { get; set; }
        public string HotelName { get; set; }
        public string Description { get; set; }
        public int Price { get; set; }
    }
}
