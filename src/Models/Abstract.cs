/*
 * Row for a submitted abstract; the tests show AbstractDesc holding either typed text or an
 * uploaded file's stored name.
 */
using System.Web;

namespace Conference.Models
{
    public class Abstract
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Category { get; set; }
        public string AbstractDesc { get; set; }
    }
}
