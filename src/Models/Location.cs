/*
 * Entity for a named location with a numeric key, saved by SaveInDbLoc.
 */
using System.Web;

namespace Conference.Models
{
    public class Location
    {
        public int Id { get; set; }
        public string Name { get; set; }

    }
}
