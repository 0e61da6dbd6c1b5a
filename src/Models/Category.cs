/*
 * Entity for a category: a numeric key and a name, saved by SaveInDbCat.
 */
using System.Web;

namespace Conference.Models
{
    public class Category
    {
        public int Id { get; set; }
        public string CategoryName { get; set; }
    }
}
