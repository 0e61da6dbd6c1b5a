/*
 * Entity for a room type name, inserted by SaveInDbType or SaveInDbRoom.
 */
using System.Web;

namespace Conference.Models
{
    public class TypesOfRoom
    {
        public int Id { get; set; }
        public string RoomType { get; set; }
    }
}
